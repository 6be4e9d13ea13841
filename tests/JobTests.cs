using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests {
	static AudioClip[] Clips(string name) => [new AudioClip { name = name }];

	static CharacterMovement Dog() {
		Host.scenes["test"] = () => {
			var ground = new GameObject("Ground") { tag = "Ground" };
			ground.AddComponent<BoxCollider2D>().size = new Vector2(20, 1);
			new GameObject("GameController").AddComponent<GameController>();
			var dog = new GameObject("Dog");
			dog.transform.position = new Vector3(0, 1, 0);
			dog.transform.localScale = new Vector3(-0.33f, 0.33f, 0.33f);
			dog.AddComponent<BoxCollider2D>().size = new Vector2(3, 3);
			dog.AddComponent<Rigidbody2D>();
			dog.AddComponent<AudioSource>();
			dog.AddComponent<Animator>().AddEvent("WalkL", "Step", 0.3f);
			var movement = dog.AddComponent<CharacterMovement>();
			(movement.speed, movement.jump) = (2, 5);
			(movement.walkS, movement.jumpS, movement.groundS, movement.barkS) = (Clips("walk"), Clips("jump"), Clips("ground"), Clips("bark"));
		};
		Host.Load("test");
		Frames(5);
		return GameObject.Find("Dog").GetComponent<CharacterMovement>();
	}

	static CharacterMovement Play() {
		Game.Scenes();
		Host.Load("THE GAME");
		Frames(110);
		Host.log.Clear();
		return GameObject.Find("Dog").GetComponent<CharacterMovement>();
	}

	static void Frames(int count, params string[] keys) {
		for (int i = 0; i < count; i++) Host.Frame(keys);
	}

	[Fact]
	public void SplashFadesAndLoadsTheMenu() {
		Game.Scenes();
		Host.Load("Splash");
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
		Host.quit = false;
		GameObject.Find("Menu").GetComponent<Menu>().NextLevelButton(-1);
		Assert.Equal("Adios!", Host.log[^2]);
		Assert.True(Host.quit);
	}

	[Fact]
	public void Walk() {
		var dog = Dog();
		var animator = dog.GetComponent<Animator>();
		float x = dog.transform.position.x;
		Host.log.Clear();
		Frames(20, "d");
		Assert.Equal(x + 20 * dog.speed * Time.deltaTime, dog.transform.position.x, 3);
		Assert.Equal(-0.33f, dog.transform.localScale.x);
		Assert.True(animator.GetBool("WalkL"));
		Assert.Contains("sound walk", Host.log);
		Frames(10, "joystick button 4");
		Assert.Equal(x + 10 * dog.speed * Time.deltaTime, dog.transform.position.x, 3);
		Assert.Equal(0.33f, dog.transform.localScale.x);
		Frames(1);
		Assert.False(animator.GetBool("WalkL"));
	}

	[Fact]
	public void JumpAndLand() {
		var dog = Dog();
		var animator = dog.GetComponent<Animator>();
		float y = dog.transform.position.y;
		Host.log.Clear();
		Frames(1, "w");
		Assert.Equal(["sound jump"], Host.log);
		Assert.True(animator.GetBool("JumpL"));
		Assert.False(animator.GetBool("isGround"));
		Frames(14);
		Assert.Equal(y, dog.transform.position.y, 3);
		Frames(1);
		Assert.True(dog.transform.position.y > y);
		Assert.False(animator.GetBool("JumpL"));
		Frames(1, "w");
		Assert.Equal(["sound jump"], Host.log);
		Frames(1, "s");
		Assert.True(dog.GetComponent<Rigidbody2D>().velocity.y < 0);
		Frames(20);
		Assert.Equal(y, dog.transform.position.y, 3);
		Assert.Equal("sound ground", Host.log.Last());
		Assert.True(animator.GetBool("isGround"));
		Frames(1, "w");
		Assert.Equal("sound jump", Host.log.Last());
	}

	[Fact]
	public void GlassShattersForAnAmplifiedTriangularWaveOnly() {
		Play();
		Frames(1, "j");
		Frames(100);
		Assert.NotNull(GameObject.Find("Glass"));
		Assert.DoesNotContain("sound glass", Host.log);
		Frames(1, "k");
		Frames(100);
		Assert.Contains("sound glass", Host.log);
		Assert.Null(GameObject.Find("Glass"));
		Assert.DoesNotContain(Host.objects, o => o.tag == "Triangular");
	}
}
