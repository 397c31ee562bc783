/*
 * Four-in-a-row on a board of 6 columns by 5 rows. scoreTable holds each cell's owner and
 * discsTable its disc object, both indexed [row, column] with row 0 at the bottom, and each
 * column's discCount is its next free row. addDisc animates and records a drop, then ends the game
 * on a win or a full board, or passes the turn. hasWon returns the four winning cells so they can
 * blink.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static CYF;

public class FourInARow : CYFGame {
	public const int cols = 6;
	public const int rows = 5;
	
	public static FourInARow instance;
	public GameObject columnPrefab;
	public GameObject discPrefab;
	public ColumnPrefab[] columns;
	public Transform table;
	public Transform tableForeground;

	private float canvasHeight;

	private Player[,] scoreTable;
	private GameObject[,] discsTable;
	private int totalDiscsCount;


	/// <summary>
	/// A cell as (a = row, b = column).
	/// </summary>
	private struct IntPair {
		public int a;
		public int b;
		public IntPair(int a, int b) {
			this.a = a;
			this.b = b;
		}
	}

	protected override void onAwake() {
		if (instance != null) {
			// An earlier board that still exists is destroyed so the static instance points at
			// this one.
			Destroy(instance.gameObject);
		}
		instance = this;
		canvasHeight = canvas.GetComponent<RectTransform>().rect.height;
		
		scoreTable = new Player[rows,cols];
		for (int i = 0; i < rows; i++) {
			for (int j = 0; j < cols; j++) {
				scoreTable[i,j] = Player.NONE;
			}
		}

		totalDiscsCount = 0;
		discsTable = new GameObject[rows,cols];
	}

	private void Start () {
		float targetRatio = 1920f / 1080f;
		float currentRatio = (float)Screen.width / Screen.height;

		// Screens wider than 16:9 shrink the table by 1920 / width; at 2560×1080 the ratio is 2.37
		// against 1.78, which gives a scale of 0.75.
		if(currentRatio > targetRatio) {
			float ratio = 1920f / Screen.width;
			table.localScale *= ratio;
			tableForeground.localScale *= ratio;
		}
		
		columns = new ColumnPrefab[cols];
		for(int i = 0; i < cols; i++) {	
			GameObject g = Instantiate(columnPrefab, table);
			columns[i] = g.GetComponent<ColumnPrefab>();
			columns[i].i = i;
		}
	}

    public void addDisc(int i) {
		GameObject d = Instantiate(discPrefab, columns[i].transform);
		d.transform.localPosition = new Vector3(0, canvasHeight / 2 + 101, 0);	

		// discCount still holds the old value, so it is the new disc's row, and it is only
		// incremented at the end, after hasWon. For example, the third disc in a column takes row
		// 2 and lands at y = -440 + 2 * 206 = -28.
		scoreTable[columns[i].discCount, i] = turnSystem.getCurrentTurn();
		discsTable[columns[i].discCount, i] = d;
		jjAction.Add(d, 
			jjAction.Sequence(
				jjAction.ColorToImage(turnSystem.getCurrentTurn() == Player.BLUE ? BlueColor : RedColor, 0, jjAction.EaseType.Linear),
				jjAction.MoveTo(new Vector3(0, -440 + columns[i].discCount * 206), 0.8f, jjAction.EaseType.BounceOut, true)
			)
		);
		AudioManager.Instance.playSound("slide");

		List<IntPair> winnerList = hasWon(columns[i].discCount, i, turnSystem.getCurrentTurn());
		if (winnerList != null) {
			Win(turnSystem.getCurrentTurn(), 2);
			foreach (IntPair pair in winnerList) {
				jjAction.Add(discsTable[pair.a, pair.b], 
					jjAction.Sequence(
						jjAction.Wait(0.8f).setOnComplete(AudioManager.Instance.playCorrect),
						jjAction.FadeOutImage(0.3f, jjAction.EaseType.SinInOut).
						setRepeatType(jjAction.RepeatType.FinitePingPong).
						setRepetitions(3)
					)
				);
			}
		} else {
			// totalDiscsCount has not been incremented yet, so the 30th disc ends a game without a
			// winner in a draw; the turn still switches.
			if (totalDiscsCount + 1 == rows*cols) {
				Win(Player.NONE, 2);
			}

			turnSystem.switchTurn();
		}

		columns[i].discCount ++;
		totalDiscsCount ++;
    }

	/// <summary>
	/// Checks the row, the column and both diagonals through (i,j) for four consecutive discs of
	/// the player. A gap resets both the count and the collected cells.
	/// </summary>
	private List<IntPair> hasWon(int i, int j, Player player) {
		List<IntPair> pairs = new List<IntPair>();

		int count = 0;
		for (int jj = 0; jj < cols; jj++) {
			if (scoreTable[i,jj] == player) {
				count++;
				pairs.Add(new IntPair(i, jj));
				// Returns as soon as four are found, so a run of five yields its first four cells
				// in scan order.
				if (count == 4) {
					return pairs;
				}
			} else {
				count = 0;
				pairs.Clear();
			}
		}

		count = 0;
		pairs.Clear();
		for (int ii = 0; ii < rows; ii++) {
			if (scoreTable[ii,j] == player) {
				count++;
				pairs.Add(new IntPair(ii, j));
				if (count == 4) {
					return pairs;
				}
			} else {
				count = 0;
				pairs.Clear();
			}
		}

		// Steps back min(i, j) to reach row 0 or column 0, then walks up and to the right. (3, 1)
		// starts at (2, 0) and visits (2, 0), (3, 1), (4, 2).
		int minRow = min(i,j);
		int ii2 = i - minRow;
		int jj2 = j - minRow;
		count = 0;
		pairs.Clear();
		while (ii2 < rows && jj2 < cols) {
			if (scoreTable[ii2,jj2] == player) {
				count ++;
				pairs.Add(new IntPair(ii2, jj2));
				if (count == 4) {
					return pairs;
				}
			} else {
				count = 0;
				pairs.Clear();
			}
			jj2++;
			ii2++;
		}

		// Steps back toward row 0 and the right edge, then walks up and to the left. (2, 4) starts
		// at (1, 5) and visits (1, 5), (2, 4), (3, 3), (4, 2).
		minRow = min(i,cols-j-1);
		ii2 = i - minRow;
		jj2 = j + minRow;
		count = 0;
		pairs.Clear();
		while (ii2 < rows && jj2 >= 0) {
			if (scoreTable[ii2,jj2] == player) {
				count ++;
				pairs.Add(new IntPair(ii2, jj2));
				if (count == 4) {
					return pairs;
				}
			} else {
				count = 0;
				pairs.Clear();
			}
			jj2--;
			ii2++;
		}
		return null;
	}

	private int min(int a, int b) {
		if(a < b)
			return a;
		return b;
	}
}
