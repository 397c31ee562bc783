/*
 * Plays the common menu-to-game flow and the board, card and tap games through a TestHost, by
 * clicks on named objects and timed waits. Each game's rules are checked from what the scene
 * shows: the Turn object's child names the player to move, score labels hold integers, and the
 * game-over window holds the localized winner or draw line. Some tests also read live components
 * through Engine.Live to count discs, learn card values or walk the circles. Leader gives the
 * expected winner for games decided on points, with equal scores giving None.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The common game flow, and the eight board, card and tap games played through their scenes to the
/// game-over window by their rules.
/// </summary>
public class GamesTests
{
    /// <summary>
    /// Any scene without Canvas/Turn/BlueTurn counts as Red's turn.
    /// </summary>
    static string Turn(TestHost h) => h.Find("Canvas/Turn/BlueTurn") != null ? "Blue" : "Red";

    static int Score(TestHost h, string player) => int.Parse(h.Get<Text>("Canvas/Score/" + player + "Score").text);

    static string Leader(TestHost h) => Score(h, "Blue") > Score(h, "Red") ? "Blue" : Score(h, "Red") > Score(h, "Blue") ? "Red" : "None";

    static CYFGame.GameState State() => CYFGame.baseInstance.GetState();

    /// <summary>The game-over window shows the winner's line in the winner's colour, or the draw line for None.</summary>
    static void Won(TestHost h, string winner)
    {
        Text t = h.Get<Text>("Canvas/GameOverWindow(Clone)/Winner");
        Assert.Equal(LocalizationManager.instance.GetValue(winner.ToUpper() + "_WON"), t.text);
        if (winner != "None") Assert.Equal(winner == "Blue" ? CYF.BlueColor : CYF.RedColor, t.color);
    }

    /// <summary>From the menu to the game's instructions; the challenge drawn on the way.</summary>
    static string Open(TestHost h, string gameId)
    {
        h.Run("click Canvas/Thumbs/" + gameId, "wait 0.6");
        string challenge = h.Get<Text>("Canvas/SelectChallengeWindow/Challenge").text;
        h.Run("click Canvas/SelectChallengeWindow/Play", "frames 2");
        return challenge;
    }

    [Fact]
    public void CommonFlowThroughRacingUntilNinetyTapsWin()
    {
        var h = TestHost.New();
        Open(h, "RACING");
        // The menu starts in Chinese, so the title is the Chinese game name.
        Assert.Equal("赛跑", h.Get<Text>("Canvas/InstructionsWindow(Clone)/Title").text);
        Assert.Equal(LocalizationManager.instance.GetValue("RACING_INSTRUCTIONS"), h.Get<Text>("Canvas/InstructionsWindow(Clone)/Text").text);
        h.Run("click Canvas/InstructionsWindow(Clone)/Back", "frames 1");
        Assert.NotNull(h.Find("Canvas/Thumbs"));
        // Escape opens the pause window and Resume closes it; a second Escape also closes it,
        // returning to INGAME.
        h.Play("RACING").Run("key Escape", "wait 0.6");
        Assert.Equal(CYFGame.GameState.PAUSE, State());
        h.Run("click Canvas/PauseWindow(Clone)/Resume", "wait 0.6");
        Assert.Null(h.Find("Canvas/PauseWindow(Clone)"));
        h.Run("key Escape", "wait 0.6", "key Escape", "wait 0.6");
        Assert.Equal(CYFGame.GameState.INGAME, State());
        CYFGame game = CYFGame.baseInstance;
        // Restart builds a new game instance that starts over at its instructions.
        h.Run("key Escape", "wait 0.6", "click Canvas/PauseWindow(Clone)/Restart", "frames 1");
        Assert.NotSame(game, CYFGame.baseInstance);
        Assert.Equal(CYFGame.GameState.INSTRUCTIONS, State());
        // Quit from the pause window goes back to the menu thumbs.
        h.Run("click Canvas/InstructionsWindow(Clone)/Play", "wait 0.6", "key Escape", "wait 0.6", "click Canvas/PauseWindow(Clone)/Quit", "frames 1");
        Assert.NotNull(h.Find("Canvas/Thumbs"));

        string challenge = Open(h, "RACING");
        h.Run("click Canvas/InstructionsWindow(Clone)/Play", "wait 1");
        // While a game runs, the background music is turned down to 0.3; Ok on the game-over
        // window restores it to 1.
        Assert.Equal(0.3f, AudioManager.Instance.getBgMusicVolume(), 3);
        // Red taps before Blue in each round, so after 89 rounds both are one short of 90 and the
        // game is still on; Red's 90th tap wins.
        for (int i = 0; i < 89; i++) h.Run("click Canvas/RedRun", "click Canvas/BlueRun");
        Assert.Equal(CYFGame.GameState.INGAME, State());
        // The game-over window appears between 1.9 and 2.1 s after the winning tap.
        h.Run("click Canvas/RedRun", "wait 1.9");
        Assert.Null(h.Find("Canvas/GameOverWindow(Clone)"));
        h.Run("wait 0.2");
        Won(h, "Red");
        // The game-over window repeats the challenge drawn before play.
        Assert.Equal(challenge, h.Get<Text>("Canvas/GameOverWindow(Clone)/Challenge").text);
        h.Run("click Canvas/GameOverWindow(Clone)/Ok", "wait 1.1");
        Assert.NotNull(h.Find("Canvas/Thumbs"));
        Assert.Equal(1f, AudioManager.Instance.getBgMusicVolume(), 3);
    }

    [Fact]
    public void HigherLowerRightGuessScoresWrongPassesTieChangesNothing()
    {
        // With seed 2, the thirty draws must include a tie, a right guess and a wrong guess, as
        // the final count of three outcomes requires.
        var h = TestHost.New(seed: 2).Play("HIGHER_LOWER");
        // The asserts take 7 as the card shown before the first guess.
        int prev = 7;
        var seen = new HashSet<(int, bool)>();
        for (int n = 0; n < 30; n++)
        {
            string p = Turn(h);
            int before = Score(h, p);
            // Guess Lower above 7 and Higher at 7 or below; after a 9, for example, the player
            // clicks Lower and is right if the next card is below 9.
            h.Run($"click Canvas/{p}{(prev > 7 ? "Lower" : "Higher")}", "wait 3");
            // The new card is read from the last "[log] N" entry in the host log.
            int card = int.Parse(Regex.Matches(h.Log.ToString(), @"\[log\] (\d+)").Last().Groups[1].Value);
            bool right = prev > 7 ? card < prev : card > prev;
            var outcome = (Score(h, p) - before, Turn(h) == p);
            // A tie keeps the turn and scores nothing, a right guess keeps the turn and scores
            // one, and a wrong guess scores nothing and passes the turn.
            Assert.Equal(card == prev ? (0, true) : right ? (1, true) : (0, false), outcome);
            seen.Add(outcome);
            prev = card;
        }
        Assert.Equal(3, seen.Count);
        h.Run("wait 0.5");
        // Whoever leads on points wins, or the draw line shows on a tie.
        Won(h, Leader(h));
    }

    [Fact]
    public void CheckersCapturesChainsAndCrownsUntilRedIsGone()
    {
        var h = TestHost.New().Play("CHECKERS");
        // Cell 0 has the colour given by the hex c2b59b, and Blue moves first.
        Assert.Equal(CYF.HexToColor("c2b59b"), h.Get<Image>("Canvas/Table/Cell(Clone)#0").color);
        Assert.Equal("Blue", Turn(h));
        // Red discs still in the scene; each capture lowers the count.
        int Reds() => Engine.Live<Disc>().Count(d => d.player == CYF.Player.RED);
        int most = 0;
        // Disc index in the container, then the letter of its move marker in the order they appear.
        foreach (string m in "9a 13b 10a 13a 8a 13a 7b 11a 9a 11a 2a 11b 10a 12b 10a 12a 2a 12a 2b 12a 2b 12a 4a 12a 2a 15b 0a 15a 0a 15a 2a 14a 2b 11a 4b 11a 8a 10a 8a".Split(' '))
        {
            string p = Turn(h);
            int reds = Reds();
            // m[..^1] is the disc index and the last letter picks the marker, so 13b clicks disc
            // 13, then Move(Clone)#1; the 1.5 s wait covers the move and any chained jumps before
            // the turn passes.
            h.Run($"click Canvas/Discs/Disc(Clone)#{m[..^1]}", $"click Canvas/Move(Clone)#{m[^1] - 'a'}", "wait 1.5");
            Assert.NotEqual(p, Turn(h));
            // Reds lost in one move; a two-jump chain removes two.
            most = Math.Max(most, reds - Reds());
        }
        // At least one move captured two discs in a chain, and no move captured more.
        Assert.Equal(2, most);
        // Exactly two discs end crowned, each with its queen image shown and four directions open.
        Assert.Equal(2, Engine.Live<Disc>().Count(d => d.queenImage.gameObject.activeSelf && d.possibleDirections.Count == 4));
        h.Run("wait 1");
        // With no red discs left, Blue wins.
        Won(h, "Blue");
    }

    [Fact]
    public void AScreenWiderThan16By9SquaresCheckersCellsToTheBoardAndShrinksColorConqueror()
    {
        var h = TestHost.New();
        // The width is set after the host is made and before Play, so the scene lays itself out
        // for the wide screen; each game gets a fresh host.
        Screen.width = 2000;
        Assert.Equal(125, h.Play("CHECKERS").Get<GridLayoutGroup>("Canvas/Table").cellSize.x);
        h = TestHost.New();
        Screen.width = 2000;
        Assert.Equal(0.96f, h.Play("COLOR_CONQUEROR").Find("Canvas/Circles").transform.localScale.x, 3);
    }

    [Fact]
    public void MemoryPairKeepsTurnMissPassesItAndAllPairsEnd()
    {
        var h = TestHost.New().Play("MEMORY");
        // Cards in container order, matching the Card(Clone)#i click paths, with their sprite
        // indices; the two cards of a pair share an index.
        Card[] cards = h.Find("Canvas/Cards").transform.Cast<Transform>().Select(t => t.GetComponent<Card>()).ToArray();
        int[] v = cards.Select(c => c.getCardSprite()).ToArray();
        string p = Turn(h);
        // Card 0 and the first card of another value make a miss: the turn is still held at 1.9 s,
        // passes by 2.5 s, and card 0 closes again.
        h.Run("click Canvas/Cards/Card(Clone)#0", "click Canvas/Cards/Card(Clone)#" + Array.FindIndex(v, x => x != v[0]), "wait 1.9");
        Assert.Equal(p, Turn(h));
        h.Run("wait 0.6");
        Assert.NotEqual(p, Turn(h));
        Assert.False(cards[0].isOpened());
        // Each pair is clicked once, from its first index i to its last index j; j equal to i
        // means the pair was taken from its earlier card. A match keeps the turn and adds one, so
        // the player after the miss takes every pair and wins.
        for (int i = 0; i < 20; i++)
        {
            int j = Array.LastIndexOf(v, v[i]);
            if (j == i) continue;
            p = Turn(h);
            int before = Score(h, p);
            h.Run("click Canvas/Cards/Card(Clone)#" + i, "click Canvas/Cards/Card(Clone)#" + j, "wait 0.5");
            Assert.Equal((p, before + 1), (Turn(h), Score(h, p)));
        }
        h.Run("wait 2");
        Won(h, p);
    }

    [Fact]
    public void DotsAndBoxesClosingKeepsTurnOneLineClosesTwoFullBoardEnds()
    {
        var h = TestHost.New().Play("DOTS_AND_BOXES");
        int most = 0;
        // Dot index and its line (Right or Bottom): the two boxes beside dot 1's bottom line first, that line last.
        foreach (string l in "0R 0B 6R 1R 7R 2B 1B".Split(' ').Concat(Enumerable.Range(0, 72).Select(n => n / 2 + "RB"[n % 2].ToString())))
        {
            string path = $"Canvas/Table/Dot(Clone)#{l[..^1]}/{(l[^1] == 'R' ? "Right" : "Bottom")}";
            // Lines that are absent or already carry a sprite are skipped, so each line is drawn
            // once.
            if (h.Find(path) == null || h.Get<Image>(path).sprite != null) continue;
            string p = Turn(h);
            int sum = Score(h, "Blue") + Score(h, "Red");
            h.Run("click " + path);
            int gain = Score(h, "Blue") + Score(h, "Red") - sum;
            // Closing a box keeps the turn; any other line passes it.
            Assert.Equal(gain > 0, Turn(h) == p);
            most = Math.Max(most, gain);
        }
        // 1B, drawn last in the first group, closes both boxes beside it at once.
        Assert.Equal(2, most);
        Assert.Equal(25, Score(h, "Blue") + Score(h, "Red"));
        // With all 25 boxes taken, the game ends and the leader wins.
        h.Run("wait 2.1");
        Won(h, Leader(h));
    }

    [Fact]
    public void ColorConquerorAllCirclesOfOneColourWin()
    {
        var h = TestHost.New().Play("COLOR_CONQUEROR");
        // Circle order in Live is taken to match the Circle(Clone)#i paths.
        var circles = Engine.Live<CCCircle>().ToList();
        // The red circles are listed before any click, because clicks change circles' players and
        // a lazy Where would see them change mid-loop.
        foreach (CCCircle c in circles.Where(c => c.getPlayer() == CYF.Player.RED).ToList())
        {
            // The game must not end before the last red circle is clicked.
            Assert.Equal(CYFGame.GameState.INGAME, State());
            h.Run("click Canvas/Circles/Circle(Clone)#" + circles.IndexOf(c));
        }
        h.Run("wait 2.1");
        Won(h, "Blue");
    }

    [Fact]
    public void MathWarsWrongLocksOnlyThatPlayerBothWrongSwitchFiveRightWin()
    {
        var h = TestHost.New().Play("MATH_WARS");
        AnswerButton[] Buttons(string p) => h.Find($"Canvas/{p}Answers").transform.Cast<Transform>().Select(t => t.GetComponent<AnswerButton>()).ToArray();
        int Right()
        {
            // BlueProblem reads "a op b" with spaces; division is integer division, and the right
            // answer's index is found on Blue's buttons.
            string[] t = h.Get<Text>("Canvas/BlueProblem").text.Split(' ');
            int a = int.Parse(t[0]), b = int.Parse(t[2]);
            int answer = t[1] == "+" ? a + b : t[1] == "-" ? a - b : t[1] == "*" ? a * b : a / b;
            return Array.FindIndex(Buttons("Blue"), x => x.getAnswerValue() == answer);
        }
        // An index that is never the right one: the one after it, wrapping from 3 to 0.
        int wrong = (Right() + 1) % 4;
        h.Run("click Canvas/BlueAnswers/Answer(Clone)#" + wrong);
        // A wrong answer locks only that player's buttons.
        Assert.DoesNotContain(Buttons("Blue"), b => b.getState() == AnswerButton.AnswerButtonState.CLICKABLE);
        Assert.All(Buttons("Red"), b => Assert.Equal(AnswerButton.AnswerButtonState.CLICKABLE, b.getState()));
        // Once both players are wrong, every button is clickable again after 1.1 s.
        h.Run("click Canvas/RedAnswers/Answer(Clone)#" + wrong, "wait 1.1");
        Assert.All(Buttons("Blue").Concat(Buttons("Red")), b => Assert.Equal(AnswerButton.AnswerButtonState.CLICKABLE, b.getState()));
        // Five right answers win for Blue.
        for (int i = 0; i < 5; i++) h.Run("click Canvas/BlueAnswers/Answer(Clone)#" + Right(), "wait 1.1");
        h.Run("wait 1");
        Won(h, "Blue");
    }

    [Fact]
    public void FourInARowWinsInAColumnAndOnBothDiagonalsAndDrawsOnAFullBoard()
    {
        // One host plays all four games, returning to the menu with Ok between them.
        var h = TestHost.New();
        // Columns in play order: a column, the rising and the falling diagonal, then a full board with no four.
        foreach (string moves in new[] { "0102030", "01122323353", "54433232202", "000001111122222444443333355555" })
        {
            h.Play("FOUR_IN_A_ROW");
            string first = Turn(h);
            foreach (char c in moves)
            {
                Assert.Equal(CYFGame.GameState.INGAME, State());
                h.Run("click Canvas/Table/Column(Clone)#" + c);
            }
            h.Run("wait 2.1");
            // The thirty-disc game ends on the draw line; the others go to whoever moved first.
            Won(h, moves.Length == 30 ? "None" : first);
            h.Run("click Canvas/GameOverWindow(Clone)/Ok", "frames 1");
        }
    }
}
