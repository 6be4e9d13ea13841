/*
 * Builds the game's three scenes in code and plays them from console lines. Scenes registers one
 * builder per name in Host.scenes, and TheGame lays out the level with the helpers Make, Box, Body
 * and Sound, handing the GameController three wave templates made by Wave. Main loads Splash and
 * runs empty frames until a Menu object exists, then reads lines. While Menu is present a line
 * picks a menu button; otherwise it names a key to hold for some frames. Each line after which a
 * Dog exists prints the time, the dog's place, the camera's music clip and the places of the
 * waves.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The engine's part: builds the game's scenes in code, then plays them from typed lines.
public static class Game {
	static void Main() {
		Scenes();
		Host.Load("Splash");
		while (GameObject.Find("Menu") == null) Host.Frame();
		for (string line; !Host.quit && (line = Console.ReadLine()) != null;) {
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			var menu = GameObject.Find("Menu");
			if (menu != null) {
				// The first word must parse as an int. One frame follows, so a scene change the
				// button asks for is loaded at the end of that frame.
				menu.GetComponent<Menu>().NextLevelButton(int.Parse(words[0]));
				Host.Frame();
			}
			else {
				// Joystick keys are three words. "joystick button 4 10" holds the key "joystick
				// button 4" for 10 frames, "d 20" holds d for 20 frames, and a missing count means
				// one frame.
				int keyWords = words[0] == "joystick" ? 3 : 1;
				var key = string.Join(" ", words.Take(keyWords));
				int frames = words.Length > keyWords ? int.Parse(words[keyWords]) : 1;
				// The key "wait" holds nothing, so "wait 50" just lets one second pass; the loop
				// also stops early once quit is set.
				for (int i = 0; i < frames && !Host.quit; i++) Host.Frame(key == "wait" ? [] : [key]);
			}
			var dog = GameObject.Find("Dog");
			if (dog == null) continue;
			var status = $"t={Time.time:0.00} dog {Place(dog)} music {GameObject.Find("Camera").GetComponent<AudioSource>().clip}";
			foreach (var wave in Host.objects.Where(o => o.GetComponent<WaveMovement>() != null)) status += $" | {wave.tag} {Place(wave)}";
			Console.WriteLine(status);
		}
	}

	static string Place(GameObject o) => $"({o.transform.position.x:0.00}, {o.transform.position.y:0.00})";

	public static void Scenes() {
		Host.scenes["Splash"] = () => {
			var splash = Make("Splash", 0, 0).AddComponent<SplashScreen>();
			splash.splashImage = splash.gameObject.AddComponent<Image>();
			splash.loadLevel = "Menu";
		};
		Host.scenes["Menu"] = () => Make("Menu", 0, 0).AddComponent<Menu>();
		Host.scenes["THE GAME"] = TheGame;
	}

	static void TheGame() {
		var controller = Make("GameController", 0, 0).AddComponent<GameController>();
		(controller.wave0, controller.wave1, controller.wave2) = (Wave("Sinusoidal"), Wave("Cubic"), Wave("Triangular"));
		(controller.w0sounds, controller.w1sounds, controller.w2sounds) = (Clips("sine"), Clips("cube"), Clips("triangle"));
		controller.enviriomentS = Clip("environment");
		var camera = Make("Camera", 0, 2);
		controller.camera = camera.AddComponent<Camera>();
		Sound(camera, "theme");
		Box("Ground", 10, -0.5f, 60, 1, "Ground");
		// The dog box is 3 high at scale 0.33, a half-height of 0.495, so at y = 0.495 its bottom
		// sits on the ground's top at y = 0.
		var dog = Box("Dog", 0, 0.495f, 2.4f, 3, "Player");
		dog.transform.localScale = new Vector3(-0.33f, 0.33f, 0.33f);
		Body(dog);
		Sound(dog);
		// While the WalkL bool is true, the stub Animator sends Step to the dog's components every
		// 0.3 s, that is every 15 frames.
		dog.AddComponent<Animator>().AddEvent("WalkL", "Step", 0.3f);
		var movement = dog.AddComponent<CharacterMovement>();
		(movement.speed, movement.jump) = (2, 5);
		(movement.walkS, movement.jumpS, movement.groundS, movement.barkS) = (Clips("walk"), Clips("jump"), Clips("ground"), Clips("bark"));
		camera.AddComponent<CameraController>().player = dog;
		var generator = Make("WaveGenerator", 0, 3).AddComponent<WaveGenerator>();
		(generator.type, generator.directionX) = ("Sinusoidal", false);

		Box("MUSIC", -3, 0.5f, 1, 1);
		var pulley = Box("Pulley", -3, 5, 1, 1);
		Body(pulley, RigidbodyType2D.Kinematic);
		Sound(pulley, "pulley");
		pulley.AddComponent<Pulley>();
		Box("DirectionChanger", -6, 3, 0.5f, 1, "DirectionChanger", true);
		var diamond = Box("Diamond", -9, 0.8f, 0.5f, 0.5f, "Diamond");
		Body(diamond, RigidbodyType2D.Kinematic);
		Sound(diamond, "crash");
		diamond.AddComponent<Animator>();
		diamond.AddComponent<Diamond>();
		Box("Border", -13, 0.5f, 0.5f, 1, "Border", true);

		Box("AmplifierIn", 3, 0.5f, 0.5f, 2, "AmplifierIn", true);
		Box("AmplifierOut", 4.5f, 0.5f, 0.5f, 2, "AmplifierOut", true);
		var amplifier = Box("Amplifier", 3.75f, 4, 2, 1);
		amplifier.AddComponent<EdgeCollider2D>().size = new Vector2(2, 0);
		Body(amplifier, RigidbodyType2D.Kinematic);
		Sound(amplifier, "amplifier");
		amplifier.AddComponent<Amplifier>();
		Make("amplifierRope1", 3, 5);
		Make("amplifierRope2", 4.5f, 5);
		Body(Box("Boulder", 3.75f, 6, 1, 1, "Boulder"));
		var glass = Box("Glass", 7, 1, 0.5f, 2, "Glass");
		Sound(glass);
		glass.AddComponent<Glass>().audioClip = Clip("glass");
		var rope = Box("Rope", 10, 1, 0.5f, 2);
		rope.AddComponent<Rope>();
		rope.transform.children.Add(Make("RopeOut", 12, 3, "RopeOut").transform);
		Box("Reflect", 16, 2, 0.5f, 4, "Reflect", true);
	}

	static GameObject Wave(string tag) {
		var wave = Box(tag, 0, 0, 0.4f, 1, tag);
		wave.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		var movement = wave.AddComponent<WaveMovement>();
		(movement.reduceScale, movement.reduceSpeed) = (true, 0.005f);
		Sound(wave);
		Body(wave, RigidbodyType2D.Dynamic, 0);
		wave.AddComponent<SpriteRenderer>();
		// Taken out of Host.objects, the template gets no Awake, Start, updates or physics and
		// can't be found by name; it lives on only in the controller's fields.
		Host.objects.Remove(wave);
		return wave;
	}

	static GameObject Make(string name, float x, float y, string tag = "Untagged") {
		var o = new GameObject(name) { tag = tag };
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	static GameObject Box(string name, float x, float y, float width, float height, string tag = "Untagged", bool trigger = false) {
		var o = Make(name, x, y, tag);
		var box = o.AddComponent<BoxCollider2D>();
		(box.size, box.isTrigger) = (new Vector2(width, height), trigger);
		return o;
	}

	static void Body(GameObject o, RigidbodyType2D type = RigidbodyType2D.Dynamic, float gravityScale = 1) {
		var body = o.AddComponent<Rigidbody2D>();
		(body.bodyType, body.gravityScale) = (type, gravityScale);
	}

	static void Sound(GameObject o, string clip = null) => o.AddComponent<AudioSource>().clip = clip == null ? null : Clip(clip);
	static AudioClip Clip(string name) => new AudioClip { name = name, length = 0.5f };
	/// <summary>
	/// Each sound has two variants, such as walk1 and walk2, which is why the tests match only a
	/// prefix like "sound walk".
	/// </summary>
	static AudioClip[] Clips(string name) => [Clip(name + "1"), Clip(name + "2")];
}
