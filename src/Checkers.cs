/*
 * Runs an 8×8 checkers match on a UI canvas. Start builds the board grid and onPlay places twelve
 * discs per side, and the discs array must stay in step with each disc's own i and j. A click on a
 * disc of the side to move goes through analyze, which spawns Move markers for empty neighbours
 * and, through attack and analyzeNextAttack calling each other, for chains of jumps. Choosing a
 * marker calls simpleMove or attackMove, which animate the disc, update the array through moveDisc
 * and switch the turn. Capture chains replay hop by hop from a stack, and each animation's
 * completion triggers the next hop and removes the enemy just jumped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Checkers : CYFGame
{
    public static Checkers instance;

    public GameObject tableImagePrefab;
    public GameObject discPrefab;
    public Transform table;
    private const int rows = 8;
    private const int cols = 8;
    /// <summary>
    /// Board cell images, filled in createTable in the order they were added to the grid, so
    /// checkersTable[a, b] is the grid child at a * cols + b.
    /// </summary>
    private RectTransform[,] checkersTable;

    public Transform discsContainer;

    /// <summary>
    /// Disc on each square, or null when the square is empty; indexed by the same pair as Disc.i
    /// and Disc.j, which moveDisc keeps in step.
    /// </summary>
    private Disc[,] discs;

    public GameObject movePrefab;

    // Disc currently showing moves
    private Disc currentlyAnalyzingDisc;
    /// <summary>
    /// Move markers currently shown on the canvas; clearMoves destroys all of them.
    /// </summary>
    private List<Move> currentPossibleMoves;

    // For keeping track if there is an action available.
    private jjAction moveAction;
    /// <summary>
    /// Hops of the capture chain being played, with the first hop on top.
    /// </summary>
    private Stack<Move> movesStack;
    /// <summary>
    /// Enemy jumped by the hop now animating; nextAttackMove removes it when that hop's animation
    /// finishes.
    /// </summary>
    private Disc enemyToRemove;

    /// <summary>
    /// Discs left per side; when one side reaches zero, the other side wins.
    /// </summary>
    private int blueCheckers;
    private int redCheckers;

    /// <summary>
    /// Side of one square in canvas units, shared by the grid cells and the disc size.
    /// </summary>
    private float cellSize;

    protected override void onAwake()
    {
        // Only one Checkers is kept: a later instance destroys the earlier one's GameObject and
        // takes its place in instance.
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }

        instance = this;
    }

    void Start()
    {
        // createDiscs later reads checkersTable and cellSize, which are set here.
        createTable();
        currentPossibleMoves = new List<Move>();
        movesStack = new Stack<Move>();

        blueCheckers = 12;
        redCheckers = 12;
    }

    /// <summary>
    /// Creates the discs of both players on the table.
    /// </summary>
    protected override void onPlay()
    {
        createDiscs();
    }

    private void createTable()
    {
        // Height and Width of a checkers board shoud
        // be the same.

        // Here we know that width is bigger,
        // we want it to be the same.
        // We want to set the size we want manually as well,
        // because width that changes can be incorrect.

        // How many cells can fit in our board?
        // 8!

        // Which size the board should be?
        // Current Height.
        float ratio = 1920f / 1080f;
        // Only on screens wider than 16:9 (e.g. 2560×1080, ratio about 2.37) is the cell side
        // recomputed as table height / 8, e.g. 800 / 8 = 100; otherwise the grid's own cellSize.x
        // is kept.
        float screenRatio = (float)Screen.width / Screen.height;
        GridLayoutGroup grid = table.GetComponent<GridLayoutGroup>();
        cellSize = grid.cellSize.x; // = y.
        if (screenRatio > ratio)
        {
            // Result.
            cellSize = table.GetComponent<RectTransform>().rect.height / rows;

            // Set the size on grid;
            grid.cellSize = new Vector2(cellSize, cellSize);
        }

        checkersTable = new RectTransform[rows, cols];
        for (int j = 0; j < rows; j++)
        {
            for (int i = 0; i < cols; i++)
            {
                checkersTable[j, i] = Instantiate(tableImagePrefab, table).GetComponent<RectTransform>();
                // Squares whose index sum is odd are dark, and these are the squares createDiscs
                // fills.
                checkersTable[j, i].gameObject.GetComponent<Image>().color = ((i + j) % 2 != 0) ? Color.black : CYF.HexToColor("c2b59b");
            }
        }
    }

    private void createDiscs()
    {
        discs = new Disc[rows, cols];

        // discsCount numbers the dark squares in scan order, 32 in all: numbers 0–11 get blue
        // discs, 12–19 (two rows) stay empty and 20–31 get red ones.
        int discsCount = 0;
        for (int j = 0; j < rows; j++)
        {
            for (int i = 0; i < cols; i++)
            {
                if ((i + j) % 2 != 0)
                {
                    if (discsCount < 12)
                    {
                        discs[i, j] = Instantiate(discPrefab, discsContainer).GetComponent<Disc>();
                        discs[i, j].setPlayer(CYF.Player.BLUE);
                        discs[i, j].transform.localPosition = getDiscPosition(i, j);
                        // Discs take up 90% of a square, e.g. 90 units on 100-unit cells.
                        discs[i, j].GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize * 0.9f, cellSize * 0.9f);
                        discs[i, j].i = i;
                        discs[i, j].j = j;
                    }
                    else if (discsCount >= 20)
                    {
                        discs[i, j] = Instantiate(discPrefab, discsContainer).GetComponent<Disc>();
                        discs[i, j].setPlayer(CYF.Player.RED);
                        discs[i, j].transform.localPosition = getDiscPosition(i, j);
                        discs[i, j].GetComponent<RectTransform>().sizeDelta = new Vector2(cellSize * 0.9f, cellSize * 0.9f);
                        discs[i, j].i = i;
                        discs[i, j].j = j;
                    }
                    discsCount++;
                }
            }
        }
    }

    /// <summary>
    /// Given i and j, finds the disc position.
    /// </summary>
    private Vector3 getDiscPosition(int i, int j)
    {
        // Returns the local position of the board image at [i, j]; discs, markers and move
        // animations all use it.
        return checkersTable[i, j].localPosition;
    }

    public void onDiscClick(Disc d)
    {
        // Clicks outside play are ignored, and a disc of the side not on turn only plays the error
        // sound.
        if (!IsIngame())
        {
            return;
        }

        if (d.player != turnSystem.getCurrentTurn())
        {
            AudioManager.Instance.playSound("wrong");
            return;
        }
        analyze(d);
        AudioManager.Instance.playSound("buttonclick");
    }

    private bool validMove(int i, int j)
    {
        // True when both indices lie in 0..7; this is only a bounds check, and callers test
        // whether the square is occupied.
        return !(i < 0 || i >= rows || j < 0 || j >= cols);
    }

    /// <summary>
    /// Analyze the inner workings of the disc movements and possibilities.
    /// 
    /// We need to know what is the current turn.
    /// We should not allow movement if the action is going on.
    /// </summary>
    private void analyze(Disc d)
    {
        // While a move animation is tracked in moveAction, no new moves are shown.
        if (moveAction != null)
        {
            return;
        }

        // Clicking the disc already being analyzed toggles its markers off; any other disc
        // replaces the old markers with its own.
        if (currentlyAnalyzingDisc != d)
        {
            clearMoves();
            currentlyAnalyzingDisc = d;
            
            // Each direction the disc may move in gives one step: an empty square becomes a simple
            // move, an enemy starts a jump search from the disc's square, and an own disc blocks
            // the way.
            foreach (IntPair dir in d.possibleDirections) {
                if (validMove(d.i + dir.a, d.j + dir.b))
                {
                    IntPair pos = new IntPair(d.i + dir.a, d.j + dir.b);
                    if (discs[pos.a, pos.b] == null)
                    {
                        Move posMove = Instantiate(movePrefab, canvas).GetComponent<Move>();
                        posMove.setSimple(d, pos);
                        posMove.transform.localPosition = getDiscPosition(pos.a, pos.b);

                        currentPossibleMoves.Add(posMove);
                    }
                    else
                    {
                        if (discs[pos.a, pos.b].player != d.player)
                        {
                            // previousEnemies and previousMove start as null, so each first
                            // capture begins a new chain.
                            attack(d, new IntPair(d.i, d.j), discs[pos.a, pos.b], null, null);
                        }
                    }
                }
            }
        }
        else
        {
            clearMoves();
        }
    }

    private void attack(Disc d, IntPair position, Disc enemy, List<Disc> previousEnemies, Move previousMove)
    {
        // The landing square mirrors the start across the enemy: from (2, 3) over an enemy at (3,
        // 4) the offset is (1, 1) and the landing square is (4, 5).
        IntPair distInverse = new IntPair(enemy.i - position.a, enemy.j - position.b);
        IntPair endPos = new IntPair(enemy.i + distInverse.a, enemy.j + distInverse.b);
        if (validMove(endPos.a, endPos.b))
        {
            if (discs[endPos.a, endPos.b] == null)
            {
                Move posMove = Instantiate(movePrefab, canvas).GetComponent<Move>();
                // The marker keeps previousMove so attackMove can walk the chain back to its first
                // hop.
                posMove.setAttack(d, enemy, endPos, previousMove);
                posMove.transform.localPosition = getDiscPosition(endPos.a, endPos.b);
                currentPossibleMoves.Add(posMove);

                // The enemy list is passed on to every later hop of this chain, so an enemy
                // already jumped is skipped.
                if (previousEnemies == null)
                {
                    previousEnemies = new List<Disc>();
                }
                previousEnemies.Add(enemy);
                analyzeNextAttack(d, endPos, previousEnemies, posMove);                
            }
        }
    }

    /// <summary>
    /// Searches around a landing square for adjacent enemies not yet jumped and calls attack for
    /// each; attack adds a marker and recurses while empty landing squares remain. The board array
    /// is not changed during the search, so the moving disc's original square still counts as
    /// occupied.
    /// </summary>
    private void analyzeNextAttack(Disc d, IntPair position, List<Disc> previousEnemies, Move previousMove)
    {
        foreach (IntPair dir in d.possibleDirections)
        {
            IntPair pos = new IntPair(position.a + dir.a, position.b + dir.b);
            if (validMove(pos.a, pos.b) && discs[pos.a, pos.b] != null && discs[pos.a, pos.b].player != d.player)
            {
                bool previous = false;
                foreach (Disc prev in previousEnemies) {
                    if (prev.i == pos.a && prev.j == pos.b)
                    {
                        previous = true;
                        break;
                    }
                }
                if (!previous)
                {
                    attack(d, position, discs[pos.a, pos.b], previousEnemies, previousMove);
                }
            }
        }
    }

    private void clearMoves()
    {
        // Reset so the next click on the same disc analyzes it again instead of toggling its
        // markers off.
        currentlyAnalyzingDisc = null;
        foreach (Move move in currentPossibleMoves)
        {
            Destroy(move.gameObject);
        }
        currentPossibleMoves.Clear();
    }

    public void simpleMove(Disc d, IntPair to)
    {
        // The 0.5 s animation starts while moveDisc updates the board array at once, before the
        // turn is switched.
        moveAction = jjAction.AddAction(d.gameObject, jjAction.MoveTo(getDiscPosition(to.a, to.b), 0.5f, jjAction.EaseType.Smooth, true));

        moveDisc(d, to);
        clearMoves();
        turnSystem.switchTurn();
    }

    public void attackMove(Move move)
    {
        movesStack.Clear();

        // Then reverse all the moves to get the right order.
        movesStack.Push(move);

        // Called with the last marker of a chain; pushing it and then each previousMove leaves the
        // first hop on top. For a chain A → B → C, a click on C pushes C, B, A, and the hops pop
        // as A, B, C.
        while (movesStack.Peek().previousMove != null)
        {
            movesStack.Push(movesStack.Peek().previousMove);
        }
        // Markers are cleared and the turn is switched before the hops play out; the remaining
        // hops run through animation callbacks.
        clearMoves();
        turnSystem.switchTurn();
        nextAttackMove();
    }

    /// <summary>
    /// Continues the next attack on the stack.
    /// </summary>
    private void nextAttackMove()
    {
        // Each call after a hop's animation removes that hop's enemy: its side's count, the win
        // check, its GameObject and its board cell.
        if (enemyToRemove != null)
        {
            if (enemyToRemove.player == CYF.Player.BLUE)
            {
                blueCheckers--;
                // Win is called as soon as a side's count reaches zero, and the removal still
                // completes.
                if (blueCheckers <= 0)
                {
                    Win(CYF.Player.RED, 2f);
                }
            } else
            {
                redCheckers--;
                if (redCheckers <= 0)
                {
                    Win(CYF.Player.BLUE, 2f);
                }
            }
            Destroy(enemyToRemove.gameObject);
            discs[enemyToRemove.i, enemyToRemove.j] = null;
        }

        if (movesStack.Count > 0)
        {
            Move m = movesStack.Pop();
            // setOnComplete chains this method to the end of the hop's 0.35 s animation, so hops
            // play one after another until the stack is empty.
            moveAction = jjAction.AddAction(m.d.gameObject, jjAction.MoveTo(getDiscPosition(m.to.a, m.to.b), 0.35f, jjAction.EaseType.Linear, true).setOnComplete(nextAttackMove));

            // The board array moves ahead of the animation, and the jumped enemy stays on the
            // board until the animation completes.
            moveDisc(m.d, m.to);
            enemyToRemove = m.enemy;
        }
    }

    /// <summary>
    /// Moves the disc from one location to another.
    /// Updates the matrix and changes i and j of the disc.
    /// </summary>
    private void moveDisc(Disc d, IntPair to)
    {
        // The destination is set before the source is cleared with the old d.i and d.j; updating i
        // and j first would clear the destination instead.
        discs[to.a, to.b] = d;
        discs[d.i, d.j] = null;
        d.i = to.a;
        d.j = to.b;
        // Red is crowned on index 0 of the second axis and blue on index 7, the edge opposite to
        // where createDiscs placed each side.
        if (to.b == 0 && d.player == CYF.Player.RED)
        {
            d.makeQueen();
        } else if (to.b == cols-1 && d.player == CYF.Player.BLUE)
        {
            d.makeQueen();
        }
        AudioManager.Instance.playSound("slide");
    }
}
