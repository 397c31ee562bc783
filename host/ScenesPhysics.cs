/*
 * Builds the Pong, Platforms and Arena scenes, whose games use Physics2D. Pong and Platforms lie
 * on the canvas and use Box, a UI Image with a BoxCollider2D of the same size. Arena uses root
 * objects with SpriteRenderers sized in world units by Sprite. Platform ground pieces are
 * colliders, and PlatformsPlayer dies when its raycast finds no collider under it.
 */
using Cyf.Arena;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the games that move on the stand-in's physics: Pong, Platforms and Arena.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// A UI object at x,y under parent with an Image and a box collider of its size.
	/// </summary>
	static GameObject Box(Transform parent, string name, float x, float y, float w, float h)
	{
		var o = Kit.UI(name, parent, w, h);
		o.transform.localPosition = new Vector3(x, y, 0);
		o.AddComponent<Image>();
		// The collider is exactly the rect's size, so hits match the drawn box.
		o.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
		return o;
	}

	static void BuildPong()
	{
		var k = Kit.GameScene();
		var g = k.Attach<Pong>();
		var overlays = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// Each overlay covers one half of the screen, 960×1080, centred at x -480 or 480.
			overlays[i] = Kit.UI(i == 0 ? "BlueOverlay" : "RedOverlay", k.Canvas, 960, 1080);
			overlays[i].transform.localPosition = new Vector3(i == 0 ? -480 : 480, 0, 0);
			// Clear until a miss on that side flashes it.
			overlays[i].AddComponent<Image>().color = (i == 0 ? CYF.BlueColor : CYF.RedColor) - Color.black;
		}
		// 50 thick at y ±565, so the inner edges are at ±540, the limits of the 1080-high field.
		// The side walls at ±985 have inner edges at ±960.
		Box(k.Canvas, "TopBottomWall", 0, 565, 2000, 50);
		Box(k.Canvas, "TopBottomWall", 0, -565, 2000, 50);
		Box(k.Canvas, "BlueWall", -985, 0, 50, 1080);
		Box(k.Canvas, "RedWall", 985, 0, 50, 1080);
		// The paddles are 30×200 at x ±860.
		g.BluePaddle = Box(k.Canvas, "BluePaddle", -860, 0, 30, 200).transform;
		g.BluePaddle.gameObject.AddComponent<Paddle>();
		g.RedPaddle = Box(k.Canvas, "RedPaddle", 860, 0, 30, 200).transform;
		g.RedPaddle.gameObject.AddComponent<Paddle>();
		var ball = Kit.UI("Ball", k.Canvas, 40, 40);
		ball.AddComponent<Image>();
		ball.AddComponent<Rigidbody2D>();
		var c = ball.AddComponent<CircleCollider2D>();
		// 20 is half the ball's 40-unit size, and as a trigger the ball reports overlaps without
		// being pushed.
		c.radius = 20;
		c.isTrigger = true;
		g.ball = ball.AddComponent<Ball>();
		g.ball.blueOverlay = overlays[0];
		g.ball.redOverlay = overlays[1];
	}

	/// <summary>
	/// A platform prefab len long, lying up the screen as the game turns them, with ground pieces
	/// between each pair of local x bounds; what lies between the pairs is a gap.
	/// </summary>
	static Platform Strip(string name, int level, float len, params float[] ground)
	{
		// The prefab is len wide and 1920 high. The 90° turn makes its length run up the screen.
		var p = Kit.Prefab(name, len, 1920);
		p.transform.localRotation = Quaternion.Euler(0, 0, 90);
		for (int i = 0; i < ground.Length; i += 2)
			Box(p.transform, "Ground", (ground[i] + ground[i + 1]) / 2, 0, ground[i + 1] - ground[i], 1920);
		var s = p.AddComponent<Platform>();
		s.DifficultyLevel = level;
		return s;
	}

	static void BuildPlatforms()
	{
		var k = Kit.GameScene();
		var parent = Kit.UI("PlatformsParent", k.Canvas, 1920, 1080).transform;
		var g = k.Attach<PlatformsController>();
		g.PlatformsParent = parent;
		// A full jump lasts 0.5 + 0.35 s and the platforms scroll 500 under it: about 590 a second.
		g.JumpHeight = 200;
		g.JumpPeakTime = 0.5f;
		g.FallGravityMultiplier = 2;
		g.JumpDistance = 500;
		// One piece from -750 to 750: no gap at all.
		g.StartingPlatforms = Strip("StartingPlatforms", 1, 1500, -750, 750).gameObject;
		// One copy goes under the parent at the start, and the prefab stays in StartingPlatforms.
		Object.Instantiate(g.StartingPlatforms, parent);
		// Two strips for each difficulty level from 1 to 3. TwoGaps has two 250-wide gaps.
		g.PlatformsArray = new[] {
			Strip("Gap200", 1, 1200, -600, -100, 100, 600), Strip("Gap200b", 1, 1200, -600, 100, 300, 600),
			Strip("Gap300", 2, 1200, -600, -150, 150, 600), Strip("Gap300b", 2, 1200, -600, 0, 300, 600),
			Strip("TwoGaps", 3, 1200, -600, -375, -125, 125, 375, 600), Strip("Gap350", 3, 1200, -600, -200, 150, 600) };
		string[] names = { "Clouds1", "Clouds2", "BlueTrail", "RedTrail" };
		var ps = new ParticleSystem[4];
		for (int i = 0; i < 4; i++)
			ps[i] = Kit.UI(names[i], k.Canvas).AddComponent<ParticleSystem>();
		g.Clouds1 = ps[0];
		g.Clouds2 = ps[1];
		g.BlueTrail = ps[2];
		g.RedTrail = ps[3];
		for (int i = 0; i < 2; i++)
		{
			string side = i == 0 ? "Blue" : "Red";
			var player = Kit.UI(side + "Player", k.Canvas, 80, 80);
			// Blue at (-480, -250) and red at (480, -250), one on each half.
			player.transform.localPosition = new Vector3(i == 0 ? -480 : 480, -250, 0);
			player.AddComponent<Image>().color = i == 0 ? CYF.BlueColor : CYF.RedColor;
			var pp = player.AddComponent<PlatformsPlayer>();
			pp.Player = i == 0 ? CYF.Player.BLUE : CYF.Player.RED;
			pp.JumpButton = Kit.Button(k.Canvas, side + "Jump", "JUMP");
			var lives = Kit.UI(side + "Lives", k.Canvas).AddComponent<PlatformLives>();
			lives.lives = new Image[3];
			for (int j = 0; j < 3; j++)
				lives.lives[j] = Kit.UI("Life", lives.transform, 40, 40).AddComponent<Image>();
			if (i == 0)
			{
				g.BluePlayer = pp;
				g.BlueLives = lives;
			}
			else
			{
				g.RedPlayer = pp;
				g.RedLives = lives;
			}
		}
	}

	/// <summary>
	/// An object at x,y under parent (or a root) with a SpriteRenderer of size w×h.
	/// </summary>
	static SpriteRenderer Sprite(string name, Transform parent, float x, float y, float w, float h, Color color)
	{
		var o = new GameObject(name);
		o.transform.SetParent(parent, false);
		o.transform.localPosition = new Vector3(x, y, 0);
		var s = o.AddComponent<SpriteRenderer>();
		s.size = new Vector2(w, h);
		s.color = color;
		return s;
	}

	static void BuildArena()
	{
		var k = Kit.GameScene();
		var dp = new GameObject("DirectionPredictor").AddComponent<DirectionPredictor>();
		dp.HeroHitMockup = Sprite("HitMockup", dp.transform, 0, 0, 1, 1, Color.white);
		dp.AimArrow = Sprite("AimArrow", dp.transform, 0, 0, 2, 0.3f, Color.white);
		dp.TargetVisualizer = Sprite("Target", dp.transform, 0, 0, 1, 1, Color.white);
		var g = k.Attach<Arena>();
		g.DirectionPredictor = dp;
		// Bit 8 matches layer 8, which each hero is given below.
		g.HeroesLayerMask = 1 << 8;
		// Walls around the field, 17.8 by 10 units.
		float[] walls = { 0, 5.25f, 18.8f, 0.5f, 0, -5.25f, 18.8f, 0.5f, -9.14f, 0, 0.5f, 11, 9.14f, 0, 0.5f, 11 };
		for (int i = 0; i < 16; i += 4)
			Sprite("Wall", null, walls[i], walls[i + 1], walls[i + 2], walls[i + 3], Color.gray).gameObject.AddComponent<BoxCollider2D>().size = new Vector2(walls[i + 2], walls[i + 3]);
		// This order is not the enum's; i % 3 picks from it.
		HeroClass[] classes = { HeroClass.Attacker, HeroClass.Healer, HeroClass.DamageDealer };
		for (int i = 0; i < 6; i++)
		{
			bool blue = i < 3;
			var h = new GameObject((blue ? "Blue" : "Red") + classes[i % 3]);
			h.layer = 8;
			// y = 3 − (i % 3) × 3 gives 3, 0 and -3, with blue at x -5 and red at x 5.
			h.transform.position = new Vector3(blue ? -5 : 5, 3 - i % 3 * 3, 0);
			h.AddComponent<Rigidbody2D>().drag = 2;
			h.AddComponent<CircleCollider2D>().radius = 0.5f;
			var hero = h.AddComponent<Hero>();
			hero.Player = blue ? CYF.Player.BLUE : CYF.Player.RED;
			hero.Class = classes[i % 3];
			hero.MaxHealth = 100;
			// DamageDealers get power 40; the other classes get 20.
			hero.Power = classes[i % 3] == HeroClass.DamageDealer ? 40 : 20;
			hero.GraphcisTransform = Sprite("Graphics", h.transform, 0, 0, 1, 1, blue ? CYF.BlueColor : CYF.RedColor).transform;
			// A black back 0.15 wide sits at x 0.7 beside the hero, with the green and white bars
			// laid over it.
			var bar = Sprite("HealthBar", h.transform, 0.7f, 0, 0.15f, 1, Color.black).gameObject.AddComponent<HealthBar>();
			bar.GreenBar = Sprite("Green", bar.transform, 0, 0, 0.15f, 1, Color.green);
			bar.WhiteBar = Sprite("White", bar.transform, 0, 0, 0.15f, 1, Color.white);
			hero.HealthBar = bar;
		}
	}
}
