/*
 * Drives the main menu through TestHost scenes and checks what each action leaves behind: label
 * texts, windows shown or gone, URLs written to the host log, and settings that outlast Restart.
 * Restart brings up a new host on the same saved data, which is how the tests show that unlocks,
 * consent, challenges and the ad setting persist. The last test builds Show and CheckLock by hand
 * in a fresh data folder rather than in a scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu's jobs through the host's scenes: language, quit, links, lock, challenges, data policy,
/// first run; and the rewarded-video unlock.
/// </summary>
public class MenuTests
{
    [Fact]
    public void OptionsLeadToLanguageScreenAndEnglishMenu()
    {
        var h = TestHost.New();
        // The menu starts in Chinese.
        Assert.Equal("随机游戏", h.Get<Text>("Canvas/Thumbs/RANDOM_GAME/Title").text);
        h.Run("click Canvas/Options", "wait 0.6");
        Assert.Equal("Language: 中文", h.Get<Text>("Canvas/OptionsWindow/Language/Label").text);
        // Language opens a language screen; English, then Done, returns to a menu in English.
        h.Run("click Canvas/OptionsWindow/Language", "frames 1", "click Canvas/English", "click Canvas/Done", "frames 1");
        Assert.Equal("Random game", h.Get<Text>("Canvas/Thumbs/RANDOM_GAME/Title").text);
    }

    [Fact]
    public void EscapeAsksBeforeQuitting()
    {
        var h = TestHost.New();
        h.Run("key Escape", "wait 0.6", "click Canvas/QuitWindow/No", "wait 0.6");
        Assert.Null(h.Find("Canvas/QuitWindow"));
        // Yes quits, which Run reports by returning false.
        Assert.False(h.Run("key Escape", "wait 0.6", "click Canvas/QuitWindow/Yes"));
    }

    [Fact]
    public void LinksOpenAndLockedThumbUnlocksForGood()
    {
        var h = TestHost.New();
        // Each link button writes its URL to the log.
        h.Run("click Canvas/Facebook", "click Canvas/Twitter");
        Assert.Contains("[url] https://microblog.example/game-page", h.Log.ToString());
        Assert.Equal("未解锁", h.Get<Text>("Canvas/Thumbs/PLATFORMS/Title").text);
        h.Run("click Canvas/Thumbs/PLATFORMS");
        // The locked thumb opens the same social page as the first link, so that page appears
        // twice, and no challenge window opens.
        Assert.Equal(2, h.Log.ToString().Split("[url] https://social.example/game-page/").Length - 1);
        Assert.Null(h.Find("Canvas/SelectChallengeWindow"));
        // After Restart the thumb shows its real title, so the unlock was saved.
        Assert.Equal("跳跳平台", h.Restart().Get<Text>("Canvas/Thumbs/PLATFORMS/Title").text);
    }

    [Fact]
    public void FirstRunThenConsentUntilAccepted()
    {
        var h = TestHost.New();
        // Got it closes the first-run window, and the consent window follows.
        h.Run("wait 0.6", "click Canvas/FirstRunWindow(Clone)/GotIt", "wait 0.6");
        Assert.Null(h.Find("Canvas/FirstRunWindow(Clone)"));
        Assert.NotNull(h.Find("Canvas/ConsentWindow"));
        // Consent shows again on each start until Ok is clicked; the first-run window does not
        // return.
        h = h.Restart();
        h.Run("frames 1", "wait 0.6");
        Assert.Null(h.Find("Canvas/FirstRunWindow(Clone)"));
        h.Run("click Canvas/ConsentWindow/Ok", "wait 0.6");
        Assert.Null(h.Find("Canvas/ConsentWindow"));
        h = h.Restart();
        h.Run("frames 1", "wait 0.6");
        Assert.Null(h.Find("Canvas/FirstRunWindow(Clone)"));
        Assert.Null(h.Find("Canvas/ConsentWindow"));
    }

    [Fact]
    public void DrawnChallengeShowsInWindowAndOnGameOver()
    {
        var h = TestHost.New();
        h.Run("click Canvas/Thumbs/MEMORY", "wait 0.6");
        string drawn = h.Get<Text>("Canvas/SelectChallengeWindow/Challenge").text;
        // The draw comes from the 37 default challenges, CH_1 to CH_37, which are in Chinese here.
        Assert.Contains(drawn, Enumerable.Range(1, 37).Select(i => LocalizationManager.instance.GetValue("CH_" + i)));
        Assert.Matches("\\p{IsCJKUnifiedIdeographs}", drawn);
        h.Run("click Canvas/SelectChallengeWindow/Play", "frames 2", "click Canvas/InstructionsWindow(Clone)/Play");
        // Win is called directly to reach the game-over window without playing.
        CYFGame.baseInstance.Win(CYF.Player.BLUE);
        h.Run("wait 2.6");
        Assert.Equal(drawn, h.Get<Text>("Canvas/GameOverWindow(Clone)/Challenge").text);
    }

    [Fact]
    public void DrawTakesUserChallengesAsWrittenAndNoneLeavesTextEmpty()
    {
        var h = TestHost.New();
        // With no default challenges and no user challenges, the draw gives an empty text.
        Database.instance.challenges.defaultChallenges.Clear();
        h.Run("click Canvas/Thumbs/PONG", "wait 0.6");
        Assert.Equal("", h.Get<Text>("Canvas/SelectChallengeWindow/Challenge").text);
        Database.instance.challenges.userChallenges.Add("Sing");
        // Back and reopening draws again; with one user challenge, it is taken word for word.
        h.Run("click Canvas/SelectChallengeWindow/Back", "wait 0.6", "click Canvas/Thumbs/PONG", "wait 0.6");
        Assert.Equal("Sing", CYFGame.currentChallenge);
    }

    [Fact]
    public void SeededRandomDrawReachesEveryGame()
    {
        // RANDOM_GAME selects the random draw; each StartSelectedGame then draws a game, and 200
        // draws must reach every game id.
        TestHost.New().Run("click Canvas/Thumbs/RANDOM_GAME");
        var drawn = new HashSet<string>();
        for (int i = 0; i < 200; i++)
        {
            MainMenuController.instance.StartSelectedGame();
            drawn.Add(CYFGame.currentGame.id);
        }
        Assert.Equal(CYF.games.Length, drawn.Count);
    }

    [Fact]
    public void ChallengeEditorAddsEditsAndAsksFirst()
    {
        var h = TestHost.New();
        // Add, then type, makes a user challenge; Edit on the first row rewrites it, and an Add
        // typed empty keeps nothing.
        h.Run("click Canvas/Challenges", "click Canvas/Add", "type Kiss the wall", "click Canvas/List/Row(Clone)/Edit", "type Kiss the floor", "click Canvas/Add", "type ");
        h = h.Restart();
        h.Run("click Canvas/Challenges", "frames 2");
        // After Restart the list shows 37 default rows and the one user row.
        Assert.Equal(38, h.Find("Canvas/List").transform.childCount);
        Assert.Equal("Kiss the floor", h.Get<Text>("Canvas/List/Row(Clone)/Text").text);
        // Editing a default (#1 is the second row) moves it to the user list, leaving 36 defaults.
        h.Run("click Canvas/List/Row(Clone)#1/Edit", "type Sing", "frames 1");
        Assert.Equal(new[] { "Kiss the floor", "Sing" }, Database.instance.challenges.userChallenges);
        Assert.Equal(36, Database.instance.challenges.defaultChallenges.Count);
        // Delete asks first: nothing is removed until Yes.
        h.Run("click Canvas/List/Row(Clone)/Delete", "wait 0.6");
        Assert.Equal(2, Database.instance.challenges.userChallenges.Count);
        // The first row is Sing by then, since Kiss the floor is what remains; Reset also waits
        // for Yes.
        h.Run("click Canvas/DeleteWindow/Yes", "click Canvas/Reset", "wait 0.6");
        Assert.Equal(new[] { "Kiss the floor" }, Database.instance.challenges.userChallenges);
        h.Run("click Canvas/ResetWindow/Yes");
        // Reset clears the user challenges and brings the edited default back, giving 37 rows.
        Assert.Empty(Database.instance.challenges.userChallenges);
        Assert.Equal(37, h.Find("Canvas/List").transform.childCount);
        h.Run("click Canvas/Back");
        Assert.NotNull(h.Find("Canvas/Thumbs"));
    }

    [Fact]
    public void DataPolicyToggleSurvivesRestartAndLinksOpen()
    {
        var h = TestHost.New();
        // Npa toggles personalized ads.
        h.Run("click Canvas/DataPolicy", "frames 1", "click Canvas/Npa");
        Assert.Equal("Personalized ads: OFF", h.Get<Text>("Canvas/Npa/Label").text);
        h.Run("click Canvas/MoreInfo", "click Canvas/PrivacyPolicy", "click Canvas/OptOut", "click Canvas/Back");
        // More info, the privacy policy and opt-out each open one URL.
        Assert.Equal(3, h.Log.ToString().Split("[url] https://").Length - 1);
        h = h.Restart();
        h.Run("click Canvas/DataPolicy", "frames 1");
        // The OFF setting was saved across Restart.
        Assert.Equal("Personalized ads: OFF", h.Get<Text>("Canvas/Npa/Label").text);
        h.Run("click Canvas/Npa");
        Assert.Equal("Personalized ads: ON", h.Get<Text>("Canvas/Npa/Label").text);
    }

    [Fact]
    public void VideoCallbackUnlocksLevelForGood()
    {
        Engine.Reset();
        // A fresh temporary data folder, so no unlock from an earlier run is read.
        Application.persistentDataPath = Directory.CreateTempSubdirectory("cyf").FullName;
        Show show = new GameObject("Show").AddComponent<Show>();
        show.Lock = new[] { new GameObject("Lock0"), new GameObject("Lock1"), new GameObject("Lock2") };
        // Asking for the video leaves level 2 locked until the callback comes.
        show.OnBtnVideoClick(2);
        Assert.True(show.Lock[2].activeSelf);
        Assert.True(LevelLocked(2));
        // The callback unlocks level 2 only, both on screen and in the saved data.
        show.LevelVideo_CallBack();
        Assert.False(show.Lock[2].activeSelf);
        Assert.False(LevelLocked(2));
        Assert.True(LevelLocked(1));
    }

    /// <summary>Enables a level with a CheckLock; true when its lock child stays shown.</summary>
    static bool LevelLocked(int x)
    {
        var level = new GameObject("Level");
        // The level is built inactive and activated only after x is set, so CheckLock sees x when
        // the level comes on.
        level.SetActive(false);
        var frame = new GameObject("Frame");
        frame.transform.SetParent(level.transform, false);
        new GameObject("Icon").transform.SetParent(frame.transform, false);
        var lockChild = new GameObject("Lock");
        lockChild.transform.SetParent(frame.transform, false);
        level.AddComponent<CheckLock>().x = x;
        level.SetActive(true);
        // The lock child's state after CheckLock has run.
        return lockChild.activeSelf;
    }
}
