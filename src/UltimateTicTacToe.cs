using UnityEngine;
using UnityEngine.UI;
using static CYF;

/// <summary>
/// Nine tic-tac-toe boards in a 3x3 board. A move in cell c sends the other player to board c,
/// or to any open board when board c is decided. Three won boards in a row win the game.
/// </summary>
public class UltimateTicTacToe : CYFGame {
	public static UltimateTicTacToe instance;
	public GameObject boardPrefab;
	public GameObject cellPrefab;
	public Transform table;

	private Player[] cells;
	private Player[] winners;
	private int[] moves;
	private Image[] boardImages;
	private Image[] cellImages;
	private int decidedCount;
	// The board the current player must play in, or -1 for any open board.
	private int next = -1;

	protected override void onAwake() {
		if (instance != null) {
			Destroy(instance.gameObject);
		}
		instance = this;

		cells = new Player[81];
		winners = new Player[9];
		moves = new int[9];
		boardImages = new Image[9];
		cellImages = new Image[81];
		for (int b = 0; b < 9; b++) {
			winners[b] = Player.NONE;
			boardImages[b] = Instantiate(boardPrefab, table).GetComponent<Image>();
			for (int c = 0; c < 9; c++) {
				cells[b * 9 + c] = Player.NONE;
				int bb = b, cc = c;
				GameObject g = Instantiate(cellPrefab, boardImages[b].transform);
				g.GetComponent<Button>().onClick.AddListener(() => onCellClick(bb, cc));
				cellImages[b * 9 + c] = g.GetComponent<Image>();
			}
		}
		showBoards();
	}

	void onCellClick(int b, int c) {
		if (!IsIngame() || cells[b * 9 + c] != Player.NONE || winners[b] != Player.NONE || next != -1 && next != b)
			return;

		Player player = turnSystem.getCurrentTurn();
		cells[b * 9 + c] = player;
		cellImages[b * 9 + c].color = player == Player.BLUE ? BlueColor : RedColor;
		moves[b]++;

		if (TicTacToe.hasLine(cells, b * 9, player)) {
			winners[b] = player;
			decidedCount++;
			AudioManager.playSoundS("correct");
		} else {
			if (moves[b] == 9)
				decidedCount++;
			AudioManager.playSoundS("buttonclick");
		}
		next = isDecided(c) ? -1 : c;

		if (TicTacToe.hasLine(winners, 0, player))
			Win(player, 2);
		else if (decidedCount == 9)
			Win(Player.NONE, 2);
		else
			turnSystem.switchTurn();
		showBoards();
	}

	bool isDecided(int b) {
		return winners[b] != Player.NONE || moves[b] == 9;
	}

	/// <summary>
	/// Won boards take their winner's colour, the boards open to the next move are white, the
	/// rest gray.
	/// </summary>
	void showBoards() {
		for (int b = 0; b < 9; b++) {
			if (winners[b] != Player.NONE)
				boardImages[b].color = winners[b] == Player.BLUE ? BlueColor : RedColor;
			else
				boardImages[b].color = !isDecided(b) && (next == -1 || next == b) ? Color.white : GrayButtonColor;
		}
	}
}
