/*
 * Builds eight game scenes. Each one starts from Kit.GameScene, attaches the game's component and
 * assigns to its fields the prefabs (from Kit.Prefab or Tile) and the containers (from Kit.UI or
 * Grid) that the game works with. Grid and Tile are shared helpers; the duel scenes use Grid too.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the eight board, card and tap games, wired as their scripts' fields name them.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// A UI object under parent laying its children out in cells of size, cols to a row.
	/// </summary>
	static GridLayoutGroup Grid(Transform parent, string name, Vector2 size, int cols)
	{
		// The width fits exactly one row, 120 × 8 = 960 for Checkers. The height is always 1000,
		// whatever the number of rows.
		var g = Kit.UI(name, parent, size.x * cols, 1000).AddComponent<GridLayoutGroup>();
		g.cellSize = size;
		g.constraintCount = cols;
		return g;
	}

	/// <summary>
	/// A prefab with an Image and a Button, clicked through its component T.
	/// </summary>
	static T Tile<T>(string name, float w, float h) where T : Component
	{
		var p = Kit.Prefab(name, w, h);
		p.AddComponent<Image>();
		p.AddComponent<Button>();
		// Returns the component so the caller can set its fields; callers reach the prefab through
		// .gameObject.
		return p.AddComponent<T>();
	}

	static void BuildHigherLower()
	{
		var k = Kit.GameScene();
		var b = new HLButton[4];
		string[] names = { "BlueLower", "BlueHigher", "RedLower", "RedHigher" };
		for (int i = 0; i < 4; i++)
			b[i] = Kit.Button(k.Canvas, names[i], i % 2 == 0 ? "LOWER" : "HIGHER").gameObject.AddComponent<HLButton>();
		// The same back sprite is the card prefab's image and its DeckCard.cardBackSprite.
		var back = new Sprite("back");
		var card = Kit.Prefab("Card", 250, 350);
		card.AddComponent<Image>().sprite = back;
		card.AddComponent<Shadow>();
		card.AddComponent<DeckCard>().cardBackSprite = back;
		var deck = Kit.UI("Deck", k.Canvas, 250, 350).AddComponent<Deck>();
		deck.deckCardPrefab = card;
		var g = k.Attach<HigherLower>();
		g.deck = deck;
		g.blueLowerButton = b[0];
		g.blueHigherButton = b[1];
		g.redLowerButton = b[2];
		g.redHigherButton = b[3];
		g.sourceDeckCounter = Kit.Text(k.Canvas, "DeckCount");
	}

	static void BuildCheckers()
	{
		var k = Kit.GameScene();
		var g = k.Attach<Checkers>();
		// Eight columns of 120 make a 960-wide board.
		g.table = Grid(k.Canvas, "Table", new Vector2(120, 120), 8).transform;
		g.tableImagePrefab = Kit.Prefab("Cell", 120, 120);
		g.tableImagePrefab.AddComponent<Image>();
		var disc = Tile<Disc>("Disc", 108, 108);
		// Passes the same false that Window passes for its hidden windows.
		disc.queenImage = Kit.UI("Queen", disc.transform, 108, 108, false).AddComponent<Image>();
		g.discPrefab = disc.gameObject;
		g.discsContainer = Kit.UI("Discs", k.Canvas).transform;
		g.movePrefab = Tile<Move>("Move", 108, 108).gameObject;
	}

	static void BuildRacing()
	{
		var k = Kit.GameScene();
		var g = k.Attach<CircularRacing>();
		g.BlueRotatingParent = Kit.UI("BlueTrack", k.Canvas).transform;
		g.RedRotatingParent = Kit.UI("RedTrack", k.Canvas).transform;
		g.BlueRunButton = Kit.Button(k.Canvas, "BlueRun", "RUN");
		g.RedRunButton = Kit.Button(k.Canvas, "RedRun", "RUN");
	}

	static void BuildMemory()
	{
		var k = Kit.GameScene();
		var card = Tile<Card>("Card", 150, 200);
		card.cardBackSprite = new Sprite("back");
		var g = k.Attach<Memory>();
		g.cardPrefab = card.gameObject;
		// Four columns of 150×200 cards.
		g.cardsTable = Grid(k.Canvas, "Cards", new Vector2(150, 200), 4).transform;
	}

	static void BuildDotsAndBoxes()
	{
		var k = Kit.GameScene();
		var dot = Kit.Prefab("Dot", 120, 120).AddComponent<Dot>();
		// Each dot owns the button for the line to its right and the one below it, plus an Image
		// for a completed square.
		dot.right = Kit.Button(dot.transform, "Right");
		dot.bottom = Kit.Button(dot.transform, "Bottom");
		dot.completedSquare = Kit.UI("Square", dot.transform).AddComponent<Image>();
		dot.filledLineSprite = new Sprite("line");
		var g = k.Attach<DAB>();
		g.dotPrefab = dot.gameObject;
		g.table = Grid(k.Canvas, "Table", new Vector2(120, 120), 6).transform;
	}

	static void BuildColorConqueror()
	{
		var k = Kit.GameScene();
		var g = k.Attach<ColorConqueror>();
		g.ccCirclePrefab = Tile<CCCircle>("Circle", 150, 150).gameObject;
		// Unlike the other scenes, this field gets the GridLayoutGroup itself, not its transform.
		g.circlesTable = Grid(k.Canvas, "Circles", new Vector2(150, 150), 4);
	}

	static void BuildMathWars()
	{
		var k = Kit.GameScene();
		var a = Tile<AnswerButton>("Answer", 200, 120);
		a.answerValueText = Kit.Text(a.transform, "Value");
		var g = k.Attach<MathWars>();
		g.answerButtonPrefab = a.gameObject;
		g.blueAnswersContainer = Kit.UI("BlueAnswers", k.Canvas).transform;
		g.redAnswersContainer = Kit.UI("RedAnswers", k.Canvas).transform;
		g.blueTimer = Kit.Text(k.Canvas, "BlueTimer");
		g.redTimer = Kit.Text(k.Canvas, "RedTimer");
		g.blueProblem = Kit.Text(k.Canvas, "BlueProblem");
		g.redProblem = Kit.Text(k.Canvas, "RedProblem");
	}

	static void BuildFourInARow()
	{
		var k = Kit.GameScene();
		var g = k.Attach<FourInARow>();
		g.columnPrefab = Tile<ColumnPrefab>("Column", 206, 1030).gameObject;
		g.discPrefab = Kit.Prefab("Disc", 190, 190);
		g.discPrefab.AddComponent<Image>();
		// 1236 = 6 × 206 column widths, and the height 1030 = 5 × 206.
		g.table = Kit.UI("Table", k.Canvas, 1236, 1030).transform;
		// Same size as Table and created after it, so it follows Table among the canvas children.
		g.tableForeground = Kit.UI("Front", k.Canvas, 1236, 1030).transform;
	}
}
