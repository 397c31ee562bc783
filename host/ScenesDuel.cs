/*
 * Builds the RedHands duel and the two tic-tac-toe scenes. Each Build method starts from
 * Kit.GameScene, attaches the game component and assigns the objects it creates to the component's
 * public fields. DuelHand, DuelCounter, DuelSplash and DuelCell make the parts that repeat.
 */
using Cyf.RedHands;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the two-player duels: the slap duel and the two tic-tac-toe games.
/// </summary>
public static partial class Scenes
{
	static void BuildRedHands()
	{
		var k = Kit.GameScene();
		// The hands, miss counters and splashes all sit under this full-screen wrapper, which the
		// game receives as ShakeContentWrapper.
		var wrap = Kit.UI("ShakeContentWrapper", k.Canvas, 1920, 1080).transform;
		// One red 60×60 Hurt prefab is shared by both hands.
		var hurt = Kit.Prefab("Hurt", 60, 60);
		hurt.AddComponent<Image>().color = CYF.RedColor;
		var g = k.Attach<RedHands>();
		g.ShakeContentWrapper = wrap;
		// The blue hand, turned half round, reaches right and the red one left.
		g.BlueHand = DuelHand(wrap, "BlueHand", -450, 180, hurt);
		g.RedHand = DuelHand(wrap, "RedHand", 450, 0, hurt);
		// DuelCounter puts the counters at y 400: blue at x -600, red at 600.
		g.BlueDodgeMissCounter = DuelCounter(wrap, "BlueMisses", -600);
		g.RedDodgeMissCounter = DuelCounter(wrap, "RedMisses", 600);
		g.BlueSplashImage = DuelSplash(wrap, "BlueSplash");
		g.RedSplashImage = DuelSplash(wrap, "RedSplash");
		// The buttons are children of the canvas, not of the shake wrapper.
		g.ButtonsContainer = Kit.UI("ButtonsContainer", k.Canvas, 1920, 1080).transform;
		g.AttackButton = Kit.Button(Kit.UI("AttackHolder", g.ButtonsContainer, 300, 150).transform, "Attack", "ATTACK");
		g.DodgeButton = Kit.Button(Kit.UI("DodgeHolder", g.ButtonsContainer, 300, 150).transform, "Dodge", "DODGE");
		// Kit.Button returns the button inside its holder, so the holder is positioned: Attack at
		// (-300, -400), Dodge at (300, -400).
		g.AttackButton.transform.parent.localPosition = new Vector3(-300, -400, 0);
		g.DodgeButton.transform.parent.localPosition = new Vector3(300, -400, 0);
	}

	static Hand DuelHand(Transform parent, string name, float x, float angle, GameObject hurt)
	{
		var h = Kit.UI(name, parent, 900, 300);
		h.AddComponent<Image>();
		h.transform.localPosition = new Vector3(x, 0, 0);
		// Rotates about the screen's z axis; 180 turns the hand to face the other way.
		h.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
		var hand = h.AddComponent<Hand>();
		hand.HurtPrefab = hurt;
		return hand;
	}

	static DodgeMissCounter DuelCounter(Transform parent, string name, float x)
	{
		var c = Kit.UI(name, parent, 300, 100).AddComponent<DodgeMissCounter>();
		c.transform.localPosition = new Vector3(x, 400, 0);
		c.inactiveColor = CYF.GrayButtonColor;
		c.activeColor = CYF.RedButtonColor;
		// Three X images, each 100×100, under the counter.
		c.xImages = new Image[3];
		for (int i = 0; i < 3; i++)
			c.xImages[i] = Kit.UI("X", c.transform, 100, 100).AddComponent<Image>();
		return c;
	}

	static Image DuelSplash(Transform parent, string name)
	{
		var s = Kit.UI(name, parent, 1920, 1080).AddComponent<Image>();
		// Each splash covers the full 1920×1080 but starts disabled.
		s.enabled = false;
		return s;
	}

	static void BuildTicTacToe()
	{
		var k = Kit.GameScene();
		var g = k.Attach<TicTacToe>();
		g.cellPrefab = DuelCell(200);
		// A 3-column grid of 200×200 cells; it is 600 wide.
		g.table = Grid(k.Canvas, "Table", new Vector2(200, 200), 3).transform;
	}

	static void BuildUltimateTicTacToe()
	{
		var k = Kit.GameScene();
		var g = k.Attach<UltimateTicTacToe>();
		// Inside each 300×300 board prefab, cells are 90, three to a row, so a row of cells takes
		// 270.
		g.cellPrefab = DuelCell(90);
		var board = Kit.Prefab("Board", 300, 300);
		board.AddComponent<Image>();
		var grid = board.AddComponent<GridLayoutGroup>();
		grid.cellSize = new Vector2(90, 90);
		grid.constraintCount = 3;
		g.boardPrefab = board;
		// The table lays the boards out three to a row, 300 each.
		g.table = Grid(k.Canvas, "Table", new Vector2(300, 300), 3).transform;
	}

	/// <summary>An empty cell: a white Image and a Button.</summary>
	static GameObject DuelCell(float size)
	{
		var c = Kit.Prefab("Cell", size, size);
		c.AddComponent<Image>();
		c.AddComponent<Button>();
		return c;
	}
}
