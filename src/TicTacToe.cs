using UnityEngine;
using UnityEngine.UI;
using static CYF;

/// <summary>
/// Tic-tac-toe on a 3x3 board: three in a row win, a full board without one is a draw.
/// </summary>
public class TicTacToe : CYFGame {
	public static TicTacToe instance;
	public GameObject cellPrefab;
	public Transform table;

	private Player[] board;
	private Image[] cells;
	private int moves;

	protected override void onAwake() {
		if (instance != null) {
			Destroy(instance.gameObject);
		}
		instance = this;

		board = new Player[9];
		cells = new Image[9];
		for (int i = 0; i < 9; i++) {
			board[i] = Player.NONE;
			int c = i;
			GameObject g = Instantiate(cellPrefab, table);
			g.GetComponent<Button>().onClick.AddListener(() => onCellClick(c));
			cells[i] = g.GetComponent<Image>();
		}
	}

	/// <summary>
	/// Cells are numbered row by row, 0 to 8.
	/// </summary>
	void onCellClick(int i) {
		if (!IsIngame() || board[i] != Player.NONE)
			return;

		Player player = turnSystem.getCurrentTurn();
		board[i] = player;
		cells[i].color = player == Player.BLUE ? BlueColor : RedColor;
		moves++;

		if (hasLine(board, 0, player)) {
			AudioManager.playSoundS("correct");
			Win(player, 2);
		} else {
			AudioManager.playSoundS("buttonclick");
			if (moves == 9)
				Win(Player.NONE, 2);
			else
				turnSystem.switchTurn();
		}
	}

	/// <summary>
	/// True when the player holds a row, a column or a diagonal of the 3x3 board stored row by
	/// row in b from index o on.
	/// </summary>
	public static bool hasLine(Player[] b, int o, Player p) {
		for (int k = 0; k < 3; k++) {
			if (b[o + 3 * k] == p && b[o + 3 * k + 1] == p && b[o + 3 * k + 2] == p)
				return true;
			if (b[o + k] == p && b[o + k + 3] == p && b[o + k + 6] == p)
				return true;
		}
		return b[o + 4] == p && (b[o] == p && b[o + 8] == p || b[o + 2] == p && b[o + 6] == p);
	}
}
