/*
 * Plays the game headless on the stub host and checks its rules by counting frames. Each frame is
 * 0.02 s, so 50 frames make a second. Play loads the level and idles, Frames holds the same keys
 * for a run of frames, and Wave has the GameController make a wave at a chosen point. Host's state
 * is static and shared. Host.Load clears objects, routines and contacts but not the log or quit,
 * so the tests clear the log and reset quit themselves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests {
	/// <summary>
	/// Plays 110 idle frames, 2.2 s, before handing back the dog's movement. The log is cleared
	/// after the load, so only lines from these frames remain.
	/// </summary>
	static CharacterMovement Play(int frames = 110) {
		Game.Scenes();
		Host.Load("THE GAME");
		Host.log.Clear();
		Frames(frames);
		return GameObject.Find("Dog").GetComponent<CharacterMovement>();
	}

	/// <summary>
	/// The same keys are held in every frame, so Input.GetKeyDown sees a key only on the first
	/// frame of a call, and only if the call before didn't end holding it.
	/// </summary>
	static void Frames(int count, params string[] keys) {
		for (int i = 0; i < count; i++) Host.Frame(keys);
	}

	static GameObject Wave(string type, float x, float y, bool right) {
		var origin = new GameObject("origin").transform;
		origin.position = new Vector3(x, y, 0);
		GameObject.Find("GameController").GetComponent<GameController>().CreateWave(origin, type, !right);
		return Host.objects.Last();
	}

	[Fact]
	public void SplashFadesAndLoadsTheMenu() {
		Game.Scenes();
		Host.Load("Splash");
		// The checks come after 1, 76, 151, 213, 300 and 301 frames, that is at Time.time 0.02,
		// 1.52, 3.02, 4.26, 6.00 and 6.02 s.
		Frames(1);
		var image = GameObject.Find("Splash").GetComponent<Image>();
		Assert.Equal(0, image.canvasRenderer.GetAlpha());
		Frames(75);
		Assert.Equal(1, image.canvasRenderer.GetAlpha(), 3);
		Frames(75);
		Assert.Equal(1, image.canvasRenderer.GetAlpha(), 3);
		Frames(62);
		Assert.Equal(0.5f, image.canvasRenderer.GetAlpha(), 1);
		Frames(87);
		Assert.Null(GameObject.Find("Menu"));
		Frames(1);
		Assert.NotNull(GameObject.Find("Menu"));
	}

	[Fact]
	public void MenuButtons() {
		Game.Scenes();
		Host.Load("Menu");
		Host.log.Clear();
		GameObject.Find("Menu").GetComponent<Menu>().NextLevelButton(1);
		Frames(1);
		Assert.Equal(["1", "scene THE GAME"], Host.log);
		Host.Load("Menu");
		// quit is static and may be left set by an earlier call, so it is cleared to make the
		// check below about this button alone.
		Host.quit = false;
		GameObject.Find("Menu").GetComponent<Menu>().NextLevelButton(-1);
		Assert.Equal("Adios!", Host.log[^2]);
		Assert.True(Host.quit);
	}

	[Fact]
	public void Walk() {
		var dog = Play();
		var animator = dog.GetComponent<Animator>();
		float x = dog.transform.position.x;
		Frames(20, "d");
		// 20 frames at speed 2 and 0.02 s a frame move the dog 0.8 to the right.
		Assert.Equal(x + 20 * dog.speed * Time.deltaTime, dog.transform.position.x, 3);
		Assert.Equal(-0.33f, dog.transform.localScale.x);
		Assert.True(animator.GetBool("WalkL"));
		Assert.Contains("sound walk", Host.log.Last());
		Frames(10, "joystick button 4");
		// Ten frames back to the left take off 0.4, leaving the dog 0.4 right of where it started.
		Assert.Equal(x + 10 * dog.speed * Time.deltaTime, dog.transform.position.x, 3);
		Assert.Equal(0.33f, dog.transform.localScale.x);
		Frames(1);
		Assert.False(animator.GetBool("WalkL"));
	}

	[Fact]
	public void JumpAndLand() {
		var dog = Play();
		var animator = dog.GetComponent<Animator>();
		float y = dog.transform.position.y;
		Host.log.Clear();
		Frames(2, "w");
		// Each clip name ends in 1 or 2, so only the first 10 characters, "sound jump", are
		// compared.
		Assert.Equal(["sound jump"], Host.log.Select(l => l[..10]));
		Assert.True(animator.GetBool("JumpL"));
		Assert.False(animator.GetBool("isGround"));
		Frames(14);
		Assert.Equal(y, dog.transform.position.y, 3);
		Frames(1);
		Assert.True(dog.transform.position.y > y);
		Assert.False(animator.GetBool("JumpL"));
		Frames(2, "w");
		Assert.Single(Host.log);
		Frames(2, "s");
		Assert.True(dog.GetComponent<Rigidbody2D>().velocity.y < 0);
		Frames(20);
		Assert.Equal(y, dog.transform.position.y, 3);
		Assert.Contains("sound ground", Host.log.Last());
		Assert.True(animator.GetBool("isGround"));
		Frames(2, "w");
		Assert.Contains("sound jump", Host.log.Last());
	}

	[Fact]
	public void DogStandsOnSinusoidalWavesAndFallsThroughCubicOnes() {
		var dog = Play();
		foreach (var (type, stands) in new[] { ("Sinusoidal", true), ("Cubic", false) }) {
			Frames(1, "w");
			Frames(40);
			var (x, y) = (dog.transform.position.x, dog.transform.position.y);
			// The wave is placed under the dog while it is in the air after its jump, 0.5 to its
			// left and 0.75 below it.
			Wave(type, x - 0.5f, y - 0.75f, true);
			Frames(4);
			Assert.Equal(stands, dog.GetComponent<Animator>().GetBool("isGround"));
			Assert.Equal(stands, dog.transform.position.y > y - 0.01f);
			Frames(100);
		}
	}

	[Fact]
	public void BarkMakesAWaveToTheSideTheDogFaces() {
		var dog = Play();
		var animator = dog.GetComponent<Animator>();
		var controller = GameObject.Find("GameController").GetComponent<GameController>();
		controller.w0sounds = Enumerable.Repeat(controller.w0sounds[0], 50).ToArray();
		foreach (var (face, key, type, clip) in new[] { ("d", "h", "Sinusoidal", "sine"), ("a", "j", "Cubic", "cube"), ("d", "k", "Triangular", "triangle") }) {
			Frames(1, face);
			Frames(2, key);
			Assert.True(animator.GetBool("Bark"));
			Frames(15);
			Assert.False(animator.GetBool("Bark"));
			Assert.Contains("sound " + clip, Host.log.Last());
			var wave = Host.objects.Last().transform;
			float side = face == "d" ? 0.5f : -0.5f;
			Assert.Equal(type, wave.tag);
			Assert.Equal(dog.transform.position.x + side, wave.position.x, 3);
			Frames(1);
			// Within one frame the wave moves 0.1 further out, which is 5 units a second, from 0.5
			// to 0.6 off the dog's centre.
			Assert.Equal(dog.transform.position.x + side * 1.2f, wave.position.x, 3);
			// These 90 frames make the gap between barks 109 frames. That is more than the two
			// seconds a bark must wait, as NoBarkWithinTwoSecondsNorInTheAir shows.
			Frames(90);
		}
	}

	[Fact]
	public void NoBarkWithinTwoSecondsNorInTheAir() {
		Play();
		int Barks() => Host.log.Count(l => l.StartsWith("sound bark"));
		Frames(1, "h");
		Frames(98);
		// This j comes 99 frames, 1.98 s, after the h, so it must be refused.
		Frames(1, "j");
		Frames(1, "w");
		Frames(20);
		Frames(1, "j");
		Frames(20);
		Assert.Equal(1, Barks());
		Frames(60);
		Frames(1, "j");
		Frames(20);
		Assert.Equal(2, Barks());
	}

	[Fact]
	public void WavesMoveShrinkTurnAndVanish() {
		Play();
		// Single works because Game.Wave keeps the sinusoidal template out of Host.objects, which
		// leaves only the wave the generator made.
		var wave = Host.objects.Single(o => o.tag == "Sinusoidal").transform;
		var (x, scale) = (wave.position.x, wave.localScale.x);
		Frames(1);
		Assert.Equal(x + 0.1f, wave.position.x, 3);
		Assert.Equal(scale * 0.995f, wave.localScale.x, 4);
		Frames(200);
		x = wave.position.x;
		Frames(1);
		Assert.True(wave.position.x < x);
		Frames(160);
		x = wave.position.x;
		Frames(1);
		Assert.True(wave.position.x > x);
		Frames(30);
		Assert.DoesNotContain(wave.gameObject, Host.objects);
	}

	[Fact]
	public void WavesAreAmplifiedAndStopped() {
		Play();
		Frames(2, "h");
		Frames(15);
		var wave = Host.objects.Last();
		Frames(25);
		Assert.True(wave.GetComponent<WaveMovement>().isAmplified);
		Assert.Equal(Color.clear, wave.GetComponent<SpriteRenderer>().color);
		Assert.True(wave.transform.localScale.x > 1);
		Frames(30);
		Assert.Equal(Color.white, wave.GetComponent<SpriteRenderer>().color);
		Frames(31, "a");
		Frames(2, "j");
		Frames(150);
		var left = Host.objects.Last(o => o.tag == "Cubic").transform;
		float x = left.position.x;
		Frames(1);
		Assert.Equal(x, left.position.x);
		// The left-going cubic wave is held at x = -13, where TheGame puts the Border trigger.
		Assert.Equal(-13, x, 0);
	}

	[Fact]
	public void SameWavesMeetInACollisionWave() {
		Play();
		var a = Wave("Sinusoidal", -12, 6, true).transform;
		var b = Wave("Sinusoidal", 12, 6, false).transform;
		Wave("Cubic", 30, 20, true);
		GameObject wave = null;
		for (int i = 0; i < 200 && wave == null; i++) {
			Frames(1);
			// A sinusoidal wave whose collider is turned off is taken as the wave the meeting
			// made; the 200 frames allow up to 4 s.
			wave = Host.objects.Find(o => o.tag == "Sinusoidal" && !o.GetComponent<Collider2D>().enabled);
		}
		Assert.Equal((a.position.x + b.position.x) / 2, wave.transform.position.x, 3);
		Assert.Equal(a.localScale.x + b.localScale.x, wave.transform.localScale.x, 3);
		Frames(25);
		Assert.DoesNotContain(wave, Host.objects);
	}

	[Fact]
	public void WavesBeatEachOther() {
		Play();
		// Each pair has its own row, y = 6, 8 or 10, so the pairs don't meet one another. The
		// three winners go round in a circle.
		foreach (var (y, winner, loser) in new[] { (6, "Sinusoidal", "Triangular"), (8, "Cubic", "Sinusoidal"), (10, "Triangular", "Cubic") }) {
			var a = Wave(winner, -2, y, true);
			var b = Wave(loser, 2, y, false);
			Frames(30);
			Assert.Contains(a, Host.objects);
			Assert.DoesNotContain(b, Host.objects);
		}
	}

	[Fact]
	public void UnknownWaveType() {
		Play();
		Record.Exception(() => Wave("Square", 0, 6, true));
		Assert.Contains("Incorrect waveType", Host.log);
	}

	[Fact]
	public void GeneratorMakesAWaveEveryThreeSeconds() {
		Play(100);
		int Waves() => Host.objects.Count(o => o.tag == "Sinusoidal");
		Assert.Equal(0, Waves());
		// The first sinusoidal wave appears on frame 101, and the next one on frame 251, 150
		// frames or 3 s later.
		Frames(1);
		Assert.Equal(1, Waves());
		Frames(149);
		Assert.Equal(1, Waves());
		Frames(1);
		Assert.Equal(2, Waves());
	}

	[Fact]
	public void CameraFollowsTheDog() {
		var dog = Play().transform;
		var camera = GameObject.Find("Camera").transform;
		var offset = camera.position - dog.position;
		Frames(10, "d");
		Frames(1, "w");
		Frames(30);
		Assert.Equal(dog.position.x + offset.x, camera.position.x, 3);
		Assert.Equal(dog.position.y + offset.y, camera.position.y, 3);
	}

	[Fact]
	public void MusicChangesAtTheMusicObject() {
		Play();
		var music = GameObject.Find("Camera").GetComponent<AudioSource>();
		Frames(40, "a");
		Assert.Equal("theme", music.clip.name);
		// Starting from x = 0, 40 frames at speed 2 leave the dog at -1.6, 1.4 from the MUSIC box
		// at -3, while their half-widths of 0.396 and 0.5 reach only 0.896. After 20 more frames
		// the dog is at -2.4, only 0.6 away, and touching.
		Frames(20, "a");
		Assert.Equal("environment", music.clip.name);
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void DiamondIsKnockedLooseAndEndsTheGame() {
		Play();
		var diamond = GameObject.Find("Diamond");
		Frames(1, "a");
		Frames(2, "h");
		Frames(15);
		var wave = Host.objects.Last();
		Frames(120);
		Assert.DoesNotContain(wave, Host.objects);
		Assert.Equal(RigidbodyType2D.Dynamic, diamond.GetComponent<Rigidbody2D>().bodyType);
		Assert.True(diamond.GetComponent<Animator>().GetBool("crash"));
		Assert.Contains("sound crash", Host.log);
		Host.quit = false;
		Frames(250, "a");
		Assert.True(Host.quit);
	}

	[Fact]
	public void BoulderKnocksTheAmplifierDown() {
		Play(30);
		var amplifier = GameObject.Find("Amplifier");
		// The boulder's bottom falls from 5.5 to the top of the amplifier's box at 4.5 and lands
		// there on the 23rd frame, within the 30 frames played.
		Assert.Null(GameObject.Find("Boulder"));
		Assert.Null(GameObject.Find("amplifierRope1"));
		Assert.Null(GameObject.Find("amplifierRope2"));
		Assert.Contains("sound amplifier", Host.log);
		Assert.Equal(RigidbodyType2D.Dynamic, amplifier.GetComponent<Rigidbody2D>().bodyType);
		Frames(60);
		// 0.5 is the amplifier box's half-height above the ground's top at 0.
		Assert.Equal(0.5f, amplifier.transform.position.y, 3);
		Assert.Equal(RigidbodyType2D.Static, amplifier.GetComponent<Rigidbody2D>().bodyType);
		Assert.False(amplifier.GetComponent<BoxCollider2D>().enabled);
		Assert.False(amplifier.GetComponent<EdgeCollider2D>().enabled);
	}

	[Fact]
	public void GlassShattersForAnAmplifiedTriangularWaveOnly() {
		Play();
		Frames(2, "j");
		Frames(100);
		Assert.NotNull(GameObject.Find("Glass"));
		Assert.DoesNotContain("sound glass", Host.log);
		Frames(2, "k");
		for (int i = 0; i < 100 && !Host.log.Contains("sound glass"); i++) Frames(1);
		Assert.Contains("sound glass", Host.log);
		Assert.NotNull(GameObject.Find("Glass"));
		// 25 frames are 0.5 s, the length Game.Clip gives every clip.
		Frames(25);
		Assert.Null(GameObject.Find("Glass"));
		Assert.DoesNotContain(Host.objects, o => o.tag == "Triangular");
	}

	[Fact]
	public void RopeMovesAWaveToItsExit() {
		Play();
		Frames(2, "j");
		Frames(15);
		var wave = Host.objects.Last().transform;
		for (int i = 0; i < 200 && wave.position.y < 3; i++) Frames(1);
		// RopeOut, placed at (12, 3) in TheGame, is where the wave is expected to end.
		Assert.Equal(new Vector3(12, 3, 0), wave.position);
	}

	[Fact]
	public void PulleySoundsWhileItMovesSideways() {
		Play();
		var pulley = GameObject.Find("Pulley");
		pulley.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
		Frames(1);
		Assert.True(pulley.GetComponent<AudioSource>().isPlaying);
		Assert.Contains("sound pulley", Host.log);
		pulley.GetComponent<Rigidbody2D>().velocity = new Vector2(0.005f, 0);
		Frames(1);
		Assert.False(pulley.GetComponent<AudioSource>().isPlaying);
	}
}
