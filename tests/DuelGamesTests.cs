/*
 * Drives the slap duel and the two tic-tac-toe games through a TestHost with clicks, keys and
 * waits, then reads the result back from the scene. Scores come from their text labels, and the
 * attacker is the later hand under the shake wrapper. The player to move comes from the Turn
 * object, and board and cell colours show who holds what. Moves turns space-separated codes into
 * cell clicks, and the ultimate tests share the UltimateWin line, whose first eleven moves also
 * set up the board-sending test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The duels through their scenes: the slap duel's slaps, dodges, misses and turn swaps, and the two
/// tic-tac-toe games' lines and board sending.
/// </summary>
public class DuelGamesTests
{
    const string Attack = "click Canvas/ButtonsContainer/AttackHolder/Attack", Dodge = "click Canvas/ButtonsContainer/DodgeHolder/Dodge";

    /// <summary>The attacking hand is drawn on top, so it is the later of the two.</summary>
    static string Attacker(TestHost h) => h.Find("Canvas/ShakeContentWrapper").transform.GetChild(1).name.Replace("Hand", "");

    /// <summary>
    /// Any name but Blue gives Blue.
    /// </summary>
    static string Other(string player) => player == "Blue" ? "Red" : "Blue";

    static string Score(TestHost h, string player) => h.Get<Text>("Canvas/Score/" + player + "Score").text;

    static Text Winner(TestHost h) => h.Get<Text>("Canvas/GameOverWindow(Clone)/Winner");

    [Fact]
    public void RedHandsSlapLandsAndShakesDodgeMissesAndFivePointsWin()
    {
        var h = TestHost.New().Play("RED_HANDS");
        Transform wrap = h.Find("Canvas/ShakeContentWrapper").transform;
        string a = Attacker(h), d = Other(a);
        h.Run("key Escape", "wait 0.6");
        Assert.Equal(CYFGame.GameState.PAUSE, CYFGame.baseInstance.GetState());
        // After resuming, key Q slaps with no dodge; twenty frames in, the wrapper is mid-shake,
        // so its position is off zero.
        h.Run("click Canvas/PauseWindow(Clone)/Resume", "wait 0.6", "key Q", "frames 20");
        Assert.NotEqual(Vector3.zero, wrap.localPosition);
        // By 1.5 s the shake has settled, the attacker has a point, the defender's hand shows the
        // hurt mark and the roles have swapped.
        h.Run("wait 1.5");
        Assert.Equal(Vector3.zero, wrap.localPosition);
        Assert.Equal("1", Score(h, a));
        Assert.NotNull(h.Find("Canvas/ShakeContentWrapper/" + d + "Hand/Hurt(Clone)"));
        Assert.Equal(d, Attacker(h));
        // Now d attacks and key E dodges in time: d scores nothing, and the dodge hands the attack
        // back to a.
        h.Run(Attack, "frames 2", "key E", "wait 1.5");
        Assert.Equal("0", Score(h, d));
        Assert.Equal(a, Attacker(h));
        // Each round, a lands a slap (one point, roles swap), then d's slap is dodged (roles swap
        // back); four rounds take a from 1 to 5, and five points end the game with a's colour on
        // the winner line.
        for (int i = 0; i < 4; i++)
            h.Run(Attack, "wait 1.5", Attack, "frames 2", Dodge, "wait 1.5");
        Assert.Equal("5", Score(h, a));
        Assert.Equal(a == "Blue" ? CYF.BlueColor : CYF.RedColor, Winner(h).color);
    }

    [Fact]
    public void ThirdMissedDodgeScoresForTheAttackerAndTurnSwitchClearsMisses()
    {
        var h = TestHost.New().Play("RED_HANDS");
        string a = Attacker(h), d = Other(a);
        // A dodge with no attack is a miss for the defender and shows their Misses marker.
        h.Run(Dodge, "wait 1");
        Assert.NotNull(h.Find("Canvas/ShakeContentWrapper/" + d + "Misses"));
        // Second miss, then a lands a slap (a: 1, roles swap), then d's slap is dodged and a
        // attacks again; the swaps have cleared d's misses.
        h.Run(Dodge, "wait 1", Attack, "wait 1.5", Attack, "frames 2", Dodge, "wait 1.5");
        Assert.Null(h.Find("Canvas/ShakeContentWrapper/" + d + "Misses"));
        // Two fresh misses score nothing, so a still has only the point from the landed slap.
        h.Run(Dodge, "wait 1", Dodge, "wait 1");
        Assert.Equal("1", Score(h, a));
        // The third miss gives the attacker a point and marks the defender hurt; a second later
        // the attack passes to d with the misses cleared.
        h.Run(Dodge, "wait 1");
        Assert.Equal("2", Score(h, a));
        Assert.NotNull(h.Find("Canvas/ShakeContentWrapper/" + d + "Hand/Hurt(Clone)"));
        h.Run("wait 1");
        Assert.Equal(d, Attacker(h));
        Assert.Null(h.Find("Canvas/ShakeContentWrapper/" + d + "Misses"));
    }

    [Fact]
    public void TurnSwapTurnsTheButtonsToTheNewAttacker()
    {
        var h = TestHost.New().Play("RED_HANDS");
        Transform box = h.Find("Canvas/ButtonsContainer").transform, holder = h.Find("Canvas/ButtonsContainer/AttackHolder").transform;
        Vector3 place = holder.localPosition;
        string a = Attacker(h);
        // The buttons container faces the attacker: its up vector points along +y when Blue
        // attacks and along -y when Red does, to three decimals.
        Assert.Equal(a == "Blue" ? 1 : -1, box.up.y, 3);
        // After a dodged slap the swap takes time: fifty frames later a is still the attacker.
        h.Run(Attack, "frames 2", Dodge, "frames 50", Attack);
        Assert.Equal(a, Attacker(h));
        // Once the swap is done, the container has turned half a circle while the holder keeps its
        // local place, so the buttons move only by that turn.
        h.Run("wait 1");
        Assert.Equal(a == "Blue" ? -1 : 1, box.up.y, 3);
        Assert.True((place - holder.localPosition).magnitude < 0.01f);
        Assert.Equal(Other(a), Attacker(h));
        // The Attack button now serves the new attacker, whose slap lands for one point.
        h.Run(Attack, "wait 1.5");
        Assert.Equal("1", Score(h, Other(a)));
    }

    /// <summary>Clicks cells given as digits, b and c for the ultimate game's board b cell c.</summary>
    static void Moves(TestHost h, string moves, bool ultimate)
    {
        // Each code is one click with no wait between; the ultimate game reads the board, then the
        // cell, so 58 clicks cell 8 of board 5.
        foreach (string m in moves.Split(' '))
            h.Run(ultimate ? $"click Canvas/Table/Board(Clone)#{m[0]}/Cell(Clone)#{m[1]}" : $"click Canvas/Table/Cell(Clone)#{m}");
    }

    /// <summary>
    /// Colour of the player shown as first to move, read before any move.
    /// </summary>
    static Color First(TestHost h) => h.Find("Canvas/Turn/BlueTurn") != null ? CYF.BlueColor : CYF.RedColor;

    [Fact]
    public void TicTacToeWinsOnALineAndDrawsOnAFullBoard()
    {
        var h = TestHost.New().Play("TIC_TAC_TOE");
        Color first = First(h);
        // First takes 0, 1 and then 2 for the top row; second takes 3 and 4. First's click on the
        // taken cell 4 is ignored and keeps first's turn, and the 5 after the win places nothing.
        Moves(h, "0 3 1 4 4 2 5", false);
        Assert.NotEqual(first, h.Get<Image>("Canvas/Table/Cell(Clone)#4").color);
        // After the delay, the winning cell carries first's colour and the game-over window names
        // first.
        h.Run("wait 2.5");
        Assert.Equal(first, h.Get<Image>("Canvas/Table/Cell(Clone)#2").color);
        Assert.Equal(Color.white, h.Get<Image>("Canvas/Table/Cell(Clone)#5").color);
        Assert.Equal(first, Winner(h).color);

        h = TestHost.New().Play("TIC_TAC_TOE");
        // First gets 0, 2, 3, 7 and 8, and second gets 1, 4, 5 and 6: nine cells with no line for
        // either, so the window shows the draw line.
        Moves(h, "0 1 2 4 3 5 7 6 8", false);
        h.Run("wait 2.5");
        Assert.Equal(LocalizationManager.instance.GetValue("NONE_WON"), Winner(h).text);
    }

    [Fact]
    public void LinesAreRowsColumnsAndDiagonals()
    {
        // The eight lines of a 3x3 board with cells numbered row by row.
        int[][] lines = { new[] { 0, 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 8 }, new[] { 0, 3, 6 }, new[] { 1, 4, 7 }, new[] { 2, 5, 8 }, new[] { 0, 4, 8 }, new[] { 2, 4, 6 } };
        foreach (int[] line in lines)
        {
            // Twelve entries with the board starting at offset 3, so hasLine must read from the
            // offset it is given; the three leading entries stay NONE.
            var b = Enumerable.Repeat(CYF.Player.NONE, 12).ToArray();
            foreach (int i in line) b[3 + i] = CYF.Player.RED;
            Assert.True(TicTacToe.hasLine(b, 3, CYF.Player.RED));
            Assert.False(TicTacToe.hasLine(b, 3, CYF.Player.BLUE));
            // Giving the middle cell to Blue breaks the line.
            b[3 + line[1]] = CYF.Player.BLUE;
            Assert.False(TicTacToe.hasLine(b, 3, CYF.Player.RED));
        }
    }

    /// <summary>
    /// First wins board 4 (cells 3, 4, 5), board 0 (cells 3, 4, 5) and board 8 (cells 0, 1, 2),
    /// which is the 0-4-8 diagonal. Each move sends the next player to the board named by its cell.
    /// A move sent to a decided board (04 to 4, 80 to 0, 24 to 4) lets the next move go anywhere.
    /// </summary>
    const string UltimateWin = "44 40 05 54 43 34 45 50 03 30 04 58 80 38 82 24 81";

    [Fact]
    public void UltimateWinsOnThreeBoardsInARowAndDrawsWhenAllAreDecided()
    {
        var h = TestHost.New().Play("ULTIMATE_TTT");
        Color first = First(h);
        Moves(h, UltimateWin, true);
        h.Run("wait 2.5");
        // A won board takes its winner's colour.
        Assert.Equal(first, h.Get<Image>("Canvas/Table/Board(Clone)#8").color);
        Assert.Equal(first, Winner(h).color);

        h = TestHost.New().Play("ULTIMATE_TTT");
        // Thirty-two moves that leave no one with three boards in a row, so the window shows the
        // draw line.
        Moves(h, "67 71 10 08 80 07 72 20 00 06 64 48 87 74 42 28 84 40 81 11 18 77 14 44 61 24 34 56 30 58 38 57", true);
        h.Run("wait 2.5");
        Assert.Equal(LocalizationManager.instance.GetValue("NONE_WON"), Winner(h).text);
    }

    [Fact]
    public void UltimateSendsToTheCellsBoardUnlessItIsDecided()
    {
        var h = TestHost.New().Play("ULTIMATE_TTT");
        Color first = First(h), gray = CYF.GrayButtonColor;
        // After 44, only board 4, where the move sends, stays white; the others turn gray.
        Moves(h, "44", true);
        Assert.Equal(new[] { gray, gray, gray, gray, Color.white, gray, gray, gray, gray }, Boards(h));
        // 00 lies outside board 4, so the click places nothing and board 4 stays open.
        Moves(h, "00", true);
        Assert.Equal(Color.white, h.Get<Image>("Canvas/Table/Board(Clone)#0/Cell(Clone)#0").color);
        Assert.Equal(Color.white, h.Get<Image>("Canvas/Table/Board(Clone)#4").color);
        // Moves two to eleven of UltimateWin: 29 characters from index 3 are ten two-digit codes
        // with nine spaces. They leave boards 0 and 4 to first and end by sending to the decided
        // board 4, so every open board turns white again.
        Moves(h, UltimateWin.Substring(3, 29), true);
        Assert.Equal(new[] { first, Color.white, Color.white, Color.white, first, Color.white, Color.white, Color.white, Color.white }, Boards(h));
        // With play free, 58 on board 5 is accepted.
        Moves(h, "58", true);
        Assert.NotEqual(Color.white, h.Get<Image>("Canvas/Table/Board(Clone)#5/Cell(Clone)#8").color);
    }

    /// <summary>
    /// Colours of boards 0 to 8, in order.
    /// </summary>
    static Color[] Boards(TestHost h) => Enumerable.Range(0, 9).Select(b => h.Get<Image>("Canvas/Table/Board(Clone)#" + b).color).ToArray();
}
