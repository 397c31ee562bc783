/*
 * Tests drive three physics games through TestHost: each test starts a fresh host, reaches a game
 * through the menu or opens the Arena scene, then feeds touch, click, key and wait commands and
 * reads back transforms, Rigidbody2D velocities, UI text and image alphas. Some tests set the
 * ball's position and velocity directly so that one bounce or miss happens within a few frames.
 */
using Cyf.Arena;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Pong, Platforms and Arena: the games that move on the stand-in's physics.</summary>
public class PhysicsGamesTests
{
    /// <summary>
    /// The x component is made positive so returns in either direction measure from the right; a
    /// ball leaving leftward at (-4, 4) reads 45 degrees.
    /// </summary>
    static float Angle(Vector2 v) => Vector2.SignedAngle(Vector2.right, new Vector2(Mathf.Abs(v.x), v.y));

    static string Text(TestHost h, string path) => h.Get<Text>(path).text;

    [Fact]
    public void PongServesFollowsFingersPausesAndEndsWithTheWinner()
    {
        var h = TestHost.New().Play("PONG");
        var ball = h.Get<Rigidbody2D>("Canvas/Ball");
        // The serve is purely horizontal: x is nonzero and y exactly zero.
        Assert.True(ball.velocity.x != 0 && ball.velocity.y == 0);

        // Blue's finger at the top edge: the paddle stops inside the field, and red returns every ball.
        h.Run("touch 0 100 1080", "touch 1 1800 700");
        // Screen y minus 540 gives the paddle's local y, so blue's finger at 1080 would be 540 but
        // the paddle stops at 440.
        Assert.Equal(440, h.Find("Canvas/BluePaddle").transform.localPosition.y, 1);
        // Red's finger at 700 gives 700 - 540 = 160, inside the limit.
        Assert.Equal(160, h.Find("Canvas/RedPaddle").transform.localPosition.y, 1);
        // Puts red's paddle back at local y 0 (540 - 540).
        h.Run("touch 1 1800 540");

        // The ball gains 0.02 of speed in the frame that pauses it.
        Vector2 v = ball.velocity;
        h.Run("key Escape");
        // The position is taken after the pause so that the wait must leave it unchanged.
        Vector3 p = ball.transform.position;
        h.Run("wait 0.6");
        Assert.Equal(p, ball.transform.position);
        h.Run("key Escape");
        // The range allows float error around the gain.
        Assert.InRange((ball.velocity - v).magnitude, 0.01f, 0.03f);

        // Blue's paddle is still held at the top, so twenty seconds give red the points that end
        // the match.
        h.Run("wait 20");
        Assert.Equal("5", Text(h, "Canvas/Score/RedScore"));
        // The winner text is read through the localization key, so the check does not depend on
        // the language.
        Assert.Equal(LocalizationManager.instance.GetValue("RED_WON"), Text(h, "Canvas/GameOverWindow(Clone)/Winner"));
    }

    [Fact]
    public void PaddlesReturnTheBallAtAnAngleSetByTheHitAndWallsMirrorIt()
    {
        var h = TestHost.New().Play("PONG");
        var ball = h.Get<Rigidbody2D>("Canvas/Ball");
        // Half a paddle (100) above the red paddle's centre gives 15°, a whole half below the blue one -30°.
        ball.transform.localPosition = new Vector3(780, 50, 0);
        ball.velocity = new Vector2(5, 0);
        h.Run("frames 10");
        // A negative x means the red paddle sent the ball back.
        Assert.True(ball.velocity.x < 0);
        Assert.Equal(15, Angle(ball.velocity), 1);

        ball.transform.localPosition = new Vector3(-780, -100, 0);
        ball.velocity = new Vector2(-5, 0);
        h.Run("frames 10");
        Assert.True(ball.velocity.x > 0);
        Assert.Equal(-30, Angle(ball.velocity), 1);

        // Near the top edge and moving up, the ball must hit the wall within ten frames;
        // afterwards y turns negative while x keeps its sign.
        ball.transform.localPosition = new Vector3(0, 480, 0);
        ball.velocity = new Vector2(3, 4);
        h.Run("frames 10");
        Assert.True(ball.velocity.x > 0 && ball.velocity.y < 0);
    }

    [Fact]
    public void AMissScoresForTheOtherAndFlashesTheMissingSide()
    {
        var h = TestHost.New().Play("PONG");
        var ball = h.Get<Rigidbody2D>("Canvas/Ball");
        // Red's finger at the top moves red's paddle away from y 0, so the ball below it misses.
        h.Run("touch 1 1800 1080");
        ball.transform.localPosition = new Vector3(900, 0, 0);
        ball.velocity = new Vector2(5, 0);
        h.Run("frames 10");
        Assert.Equal("1", Text(h, "Canvas/Score/BlueScore"));
        Assert.Equal("0", Text(h, "Canvas/Score/RedScore"));
        // After the point the ball is served again towards blue.
        Assert.True(ball.velocity.x < 0);
        Assert.True(h.Get<Image>("Canvas/RedOverlay").color.a > 0);
        Assert.Equal(0, h.Get<Image>("Canvas/BlueOverlay").color.a);
        Assert.Contains("[sound] ponghit", h.Log.ToString());
        h.Run("wait 0.6");
        // The red flash has faded within 0.6 seconds.
        Assert.Equal(0, h.Get<Image>("Canvas/RedOverlay").color.a);
    }

    /// <summary>The Platforms game from the menu (its locked thumb opens on the second tap).</summary>
    static TestHost Platforms()
    {
        var h = TestHost.New();
        // The first tap only unlocks the thumb; Play taps it again.
        h.Run("click Canvas/Thumbs/PLATFORMS");
        return h.Play("PLATFORMS");
    }

    /// <summary>Runs frames until a gap is 100 pixels ahead of the player.</summary>
    static void ToGap(TestHost h, string side)
    {
        // 100 pixels are 100 * 10 / 1080, about 0.93 world units above the player.
        Vector3 ahead = h.Find("Canvas/" + side + "Player").transform.position + Vector3.up * (100 * 10f / 1080);
        // A zero-length raycast only finds a collider at that point, so the loop ends when the
        // point is over a gap, or after 600 frames.
        for (int i = 0; i < 600 && Physics2D.Raycast(ahead, Vector2.up, 0); i++)
            Engine.RunFrame();
    }

    [Fact]
    public void PlatformsRoundCostsTheFallenPlayerALifeAndStartsAgain()
    {
        var h = Platforms();
        var parent = h.Find("Canvas/PlatformsParent").transform;
        ToGap(h, "Red");
        // By then the platforms have scrolled, so the first one is below -500.
        Assert.True(parent.childCount > 2 && parent.GetChild(0).localPosition.y < -500);
        // Red jumps over the gap while blue walks into it.
        h.Run("click Canvas/RedJump", "wait 0.5");
        Assert.True(h.Get<PlatformsPlayer>("Canvas/BluePlayer").IsDead());
        Assert.False(h.Get<PlatformsPlayer>("Canvas/RedPlayer").IsDead());

        // Another 1.5 seconds start the next round: blue is alive and the starting platforms lead
        // again.
        h.Run("wait 1.5");
        Assert.False(h.Get<PlatformsPlayer>("Canvas/BluePlayer").IsDead());
        Assert.Equal("StartingPlatforms(Clone)", parent.GetChild(0).name);
        var lives = h.Get<PlatformLives>("Canvas/BlueLives").lives;
        // Blue's third life is hidden; red keeps all three.
        Assert.True(lives[0].color.a == 1 && lives[1].color.a == 1 && lives[2].color.a == 0);
        Assert.Equal(1, h.Get<PlatformLives>("Canvas/RedLives").lives[2].color.a);
    }

    [Fact]
    public void AJumpRisesAndLandsAndOnlyStartsOnTheGroundInPlay()
    {
        var h = TestHost.New();
        h.Run("click Canvas/Thumbs/PLATFORMS", "click Canvas/Thumbs/PLATFORMS", "wait 0.6",
            "click Canvas/SelectChallengeWindow/Play", "frames 2", "click Canvas/BlueJump", "frames 10");
        var blue = h.Find("Canvas/BluePlayer").transform;
        Assert.Equal(1, blue.localScale.x);

        h.Run("click Canvas/InstructionsWindow(Clone)/Play", "wait 0.6", "click Canvas/BlueJump", "wait 0.5");
        // Half a second into a jump the player is drawn 1.45 to 1.5 times larger.
        Assert.InRange(blue.localScale.x, 1.45f, 1.5f);
        h.Run("click Canvas/BlueJump", "wait 0.28");
        // The mid-air click does not hold the player up: the landing falls between 0.78 and 0.88
        // seconds after the first jump.
        Assert.True(blue.localScale.x > 1);
        h.Run("wait 0.1");
        Assert.Equal(1, blue.localScale.x);
    }

    [Fact]
    public void FallingTogetherCostsNothingAndTheLastLifeLostEndsTheGame()
    {
        var h = Platforms();
        var blue = h.Get<PlatformsPlayer>("Canvas/BluePlayer");
        ToGap(h, "Blue");
        h.Run("wait 0.5");
        // Blue's gap is also under red, and neither jumps, so both fall.
        Assert.True(blue.IsDead() && h.Get<PlatformsPlayer>("Canvas/RedPlayer").IsDead());
        h.Run("wait 1.5");
        // A shared fall leaves blue's lives unchanged.
        Assert.Equal(1, h.Get<PlatformLives>("Canvas/BlueLives").lives[2].color.a);

        // Each of three rounds costs blue one life, which takes its last.
        for (int i = 0; i < 3; i++)
        {
            ToGap(h, "Red");
            h.Run("click Canvas/RedJump", "wait 2");
        }
        h.Run("wait 2");
        Assert.Equal(LocalizationManager.instance.GetValue("RED_WON"), Text(h, "Canvas/GameOverWindow(Clone)/Winner"));
    }

    [Fact]
    public void ASlungHeroFliesAwayFromTheFingerAndHurtsTheEnemyItHits()
    {
        var h = TestHost.New("Arena");
        var turn = h.Get<TurnSystem>("Canvas/Turn");
        // The turn is forced to blue so that blue's touches act.
        if (turn.getCurrentTurn() != CYF.Player.BLUE)
            turn.switchTurn();
        h.Run("click Canvas/InstructionsWindow(Clone)/Play", "wait 0.6");

        // Empty space at (-5, 1.5), above the blue healer, picks no hero.
        h.Run("touch 0 420 702", "touch 0 200 702");
        // No hero under the finger means no aim arrow.
        Assert.False(h.Get<SpriteRenderer>("DirectionPredictor/AimArrow").enabled);
        h.Run("release 0", "wait 1");
        // Releasing moved no hero.
        Assert.Equal(new Vector3(-5, 0, 0), h.Find("BlueHealer").transform.position);

        // The blue attacker at (-5, 3), pulled to the left: it aims at the red attacker at (5, 3).
        h.Run("touch 0 420 864", "touch 0 200 864");
        var target = h.Get<Hero>("RedAttacker");
        Assert.True(h.Get<SpriteRenderer>("DirectionPredictor/AimArrow").enabled);
        // The predicted contact sits one unit short of the red attacker's centre at x 5.
        Assert.Equal(4, h.Find("DirectionPredictor/HitMockup").transform.position.x, 2);
        Assert.Equal(target.transform.position, h.Find("DirectionPredictor/Target").transform.position);
        // The white bar previews the hit on the targeted hero.
        Assert.True(target.HealthBar.WhiteBar.enabled);

        h.Run("release 0", "wait 1");
        Assert.Equal(80, target.GetHealth());
        // The green bar's height follows health: 80 of 100 gives 0.8.
        Assert.Equal(0.8f, target.HealthBar.GreenBar.size.y, 3);
        Assert.False(h.Get<SpriteRenderer>("DirectionPredictor/AimArrow").enabled);
    }

    [Fact]
    public void OnlyTheCurrentPlayersHeroesActAttackingEnemiesAndHealingAllies()
    {
        var h = TestHost.New("Arena");
        h.Run("click Canvas/InstructionsWindow(Clone)/Play");
        var turn = h.Get<TurnSystem>("Canvas/Turn");
        if (turn.getCurrentTurn() != CYF.Player.BLUE)
            turn.switchTurn();
        Hero ba = h.Get<Hero>("BlueAttacker"), bh = h.Get<Hero>("BlueHealer"), bd = h.Get<Hero>("BlueDamageDealer");
        Hero ra = h.Get<Hero>("RedAttacker"), rh = h.Get<Hero>("RedHealer");
        Arena a = Arena.Instance;

        // In blue's turn blue's attacker deals 20 and blue's damage dealer 40 to red's healer; an
        // attacker hitting an ally, a healer hitting an enemy and a red hero acting out of turn
        // change nothing.
        a.ProcessHeroCollision(ba, rh);
        a.ProcessHeroCollision(bd, rh);
        a.ProcessHeroCollision(ba, bh);
        a.ProcessHeroCollision(bh, rh);
        a.ProcessHeroCollision(ra, bh);
        Assert.Equal(100 - 20 - 40, rh.GetHealth());
        Assert.Equal(100, bh.GetHealth());

        turn.switchTurn();
        // Red's attacker takes 20 from ba in red's turn, while blue's healer cannot heal outside
        // blue's turn.
        a.ProcessHeroCollision(ra, ba);
        a.ProcessHeroCollision(bh, ba);
        Assert.Equal(80, ba.GetHealth());
        turn.switchTurn();
        a.ProcessHeroCollision(bh, ba);
        // Back in blue's turn the healer brings ba from 80 to 100.
        Assert.Equal(100, ba.GetHealth());
    }
}
