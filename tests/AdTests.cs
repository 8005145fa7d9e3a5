/*
 * Exercises the rewarded ad offered after a crash, the gem shop on the game-over screen and the
 * speed easing of GlobalSettings. Each test starts a fresh Game with its own prefs, ad answer and
 * seed, drives it with text commands through Game.Run, and forces a pickup or a crash by dropping
 * a prefab just ahead of the player. Results are read from static fields and singletons such as
 * UI.instance, Rotator and PlayerMovement.instance. Because the Game constructor resets every
 * script static, a second Game within one test is a new launch on the same prefs file unless new
 * prefs are passed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests
{
    /// <summary>
    /// A saved high score of 3 laps and 25 gems, one "type TAB key TAB value" line each as the Game
    /// constructor writes them; a crash at lap 1 with these values brings up the ad prompt, as the
    /// first test shows.
    /// </summary>
    static readonly string[] NearHighScore = { "int\tHighScoreLaps\t3", "int\tCurrent Gems\t25" };

    /// <summary>Plays into the first lap, then crashes into an asteroid.</summary>
    static void CrashAtLapOne(Game game)
    {
        // Key G switches god mode (CheatsAndReadouts checks this), so the player survives until
        // lap 1; the second press turns it off so the dropped asteroid can end the round.
        game.Run("click Play", "key G");
        // WaitFor runs single frames and gives up after 10 seconds of frame time, so a round that
        // never reaches lap 1 fails here instead of running on.
        Assert.True(game.WaitFor(() => Rotator.LAP == 1, 10));
        game.Run("key G");
        Game.DropAhead("Asteroid");
        // A tenth of a second is enough for the player to reach an object that DropAhead places
        // 0.05 radians ahead.
        game.Run("wait 0.1");
    }

    [Fact]
    public void ACrashNearTheHighScorePromptsForAnAdUntilTheLoaderRunsOut()
    {
        Game game = new Game("finished", NearHighScore);
        CrashAtLapOne(game);
        Assert.Equal(UIState.AdPrompt, UI.instance.State);
        // While the prompt is open, only the prompt and the radial loader canvases are shown.
        Assert.Equal(new[] { "AdPromptCanvas", "AdLoaderCanvas" }, game.Canvases());
        Assert.True(PlayerMovement.instance.radialLoader1.activeSelf);
        // The loader runs for about five seconds: at 4.8 s the prompt is still open and nearly
        // full, and by 5.2 s the loader object is hidden and the game-over screen is up.
        game.Run("wait 4.8");
        Assert.Equal(UIState.AdPrompt, UI.instance.State);
        // The fill must be at least 0.96 here; Image clamps it to at most 1.
        Assert.InRange(UI.instance.loader.fillAmount, 0.96f, 1f);
        game.Run("wait 0.4");
        Assert.False(PlayerMovement.instance.radialLoader1.activeSelf);
        Assert.Equal(UIState.GameOverScreen, UI.instance.State);
        Assert.Equal(new[] { "StatsCanvas", "GameOverCanvas", "AdLoaderCanvas" }, game.Canvases());
    }

    [Fact]
    public void AtLapZeroOnlyARollAboveSixPrompts()
    {
        // Records whether each seed prompted; seeds 1 to 12 must give both answers, so the rule is
        // checked on both sides of six.
        HashSet<bool> prompted = new HashSet<bool>();
        for (int seed = 1; seed <= 12; seed++)
        {
            Game game = new Game("finished", NearHighScore, seed);
            // Without key G the crash comes at lap 0, where the prompt depends only on the roll in
            // rndNum.
            game.Run("click Play");
            Game.DropAhead("Asteroid");
            game.Run("wait 0.1");
            bool prompt = UI.instance.State == UIState.AdPrompt;
            // The prompt appears exactly when the roll is above six: a roll of 7 prompts, while a
            // roll of 6 goes straight to the game-over screen.
            Assert.Equal(PlayerMovement.instance.rndNum > 6, prompt);
            Assert.Equal(prompt ? UIState.AdPrompt : UIState.GameOverScreen, UI.instance.State);
            prompted.Add(prompt);
        }
        Assert.Equal(2, prompted.Count);
    }

    /// <summary>
    /// Every ad outcome, including skipped and failed, must continue the round; the printed "Ad:
    /// rewardedVideo" line shows that the ad was requested.
    /// </summary>
    [Theory]
    [InlineData("finished")]
    [InlineData("skipped")]
    [InlineData("failed")]
    public void WatchingTheAdContinuesTheRoundAfterTheCountdown(string outcome)
    {
        Game game = new Game(outcome, NearHighScore);
        CrashAtLapOne(game);
        Assert.Contains("Ad: rewardedVideo", game.Run("click WatchAd"));
        Assert.Equal(UIState.ContinueToPlay, UI.instance.State);
        Assert.Contains("ContinueCanvas", game.Canvases());
        Assert.Contains("GameCanvas", game.Canvases());
        // During the continue countdown the rotation is paused and adCheckPoint is set; about
        // three seconds later the pause ends and radialLoader2 is hidden.
        Assert.True(Rotator.Pause);
        Assert.True(PlayerMovement.instance.adCheckPoint);
        game.Run("wait 3.2");
        Assert.False(Rotator.Pause);
        Assert.False(PlayerMovement.instance.radialLoader2.activeSelf);
        // The round resumes on the lap it crashed in, moving in the normal direction of -2.
        Assert.Equal(1, Rotator.LAP);
        Assert.Equal(-2f, Rotator.direction);

        // A second crash in the same round goes to the game-over screen with no second prompt,
        // although the score is still near the high score.
        Game.DropAhead("Asteroid");
        game.Run("wait 0.1");
        Assert.Equal(UIState.GameOverScreen, UI.instance.State);
    }

    /// <summary>Collects a gem at lap zero, then crashes into an asteroid.</summary>
    static void CrashWithAGem(Game game)
    {
        // DropAhead reads the player's angle at the moment of the call, so each drop lands ahead
        // of wherever the player is now.
        Game.DropAhead("Gem");
        game.Run("wait 0.2");
        Game.DropAhead("Asteroid");
        game.Run("wait 0.1");
    }

    /// <summary>
    /// With seed 5 and no saved high score, the roll at lap 0 is above six, so the prompt appears
    /// without one.
    /// </summary>
    [Theory]
    [InlineData("finished")]
    [InlineData("failed")]
    public void ARollAboveSixOffersTheAdAndTheRoundIsBookedOnceAtItsEnd(string outcome)
    {
        Game game = new Game(outcome, new[] { "int\tCurrent Gems\t25" }, 5);
        game.Run("click Play");
        CrashWithAGem(game);
        Assert.True(PlayerMovement.instance.rndNum > 6);
        Assert.Equal(UIState.AdPrompt, UI.instance.State);
        // The gem taken before the crash is not added to the saved total while the prompt is open.
        Assert.Equal(25, UI.currentGems);
        game.Run("click WatchAd", "wait 3.2");
        Assert.False(Rotator.Pause);
        CrashWithAGem(game);
        Assert.Equal(UIState.GameOverScreen, UI.instance.State);
        // One gem from before the ad and one from after it are booked together at the end: 25 + 2
        // = 27.
        Assert.Equal(27, UI.currentGems);

        game = new Game(outcome, new[] { "int\tCurrent Gems\t25" }, 5);
        game.Run("click Play");
        CrashWithAGem(game);
        // Waiting 5.3 s lets the prompt's loader run out to the game-over screen before PlayAgain
        // starts a new round.
        game.Run("wait 5.3", "click PlayAgain");
        // This round collects one gem here and another in CrashWithAGem, so exactly two must be
        // added when it ends.
        int before = UI.currentGems;
        Game.DropAhead("Gem");
        game.Run("wait 0.2");
        CrashWithAGem(game);
        Assert.Equal(UIState.GameOverScreen, UI.instance.State);
        Assert.Equal(before + 2, UI.currentGems);
    }

    /// <summary>
    /// A reverse trap hit at lap 1 sets direction to 2 and mirrors the player's x scale; both
    /// survive the ad continue and return to -2 and 0.5 only once about ten seconds have passed
    /// since the hit.
    /// </summary>
    [Fact]
    public void AReversedPlayerStaysReversedAfterTheAd()
    {
        Game game = new Game("finished", NearHighScore);
        game.Run("click Play", "key G");
        Assert.True(game.WaitFor(() => Rotator.LAP == 1, 10));
        Game.DropAhead("Trap", "ReverseDirection");
        game.Run("wait 0.1", "key G");
        Game.DropAhead("Asteroid");
        game.Run("wait 0.1", "click WatchAd", "wait 3.2");
        Assert.False(Rotator.Pause);
        Assert.Equal(2f, Rotator.direction);
        Assert.Equal(-0.5f, PlayerMovement.instance.transform.localScale.x);
        game.Run("wait 6.5");
        Assert.Equal(-2f, Rotator.direction);
        Assert.Equal(0.5f, PlayerMovement.instance.transform.localScale.x);
    }

    [Fact]
    public void WithNoAdReadyWatchAdGoesStraightToTheCountdown()
    {
        // With debugAd set, the prompt appears at lap 0 even with empty prefs; with ad answer
        // "none", WatchAd prints no ad line and goes directly to the countdown.
        Game game = new Game("none", new string[0]);
        PlayAd.instance.debugAd = true;
        game.Run("click Play");
        Game.DropAhead("Asteroid");
        game.Run("wait 0.1");
        Assert.Equal(UIState.AdPrompt, UI.instance.State);
        Assert.DoesNotContain("Ad:", game.Run("click WatchAd"));
        Assert.Equal(UIState.ContinueToPlay, UI.instance.State);
        Assert.True(PlayerMovement.instance.radialLoader2.activeSelf);
        game.Run("wait 3.2");
        Assert.False(Rotator.Pause);
    }

    [Fact]
    public void ExitAdGoesToGameOverAndSwitchesThePromptOffForTheSession()
    {
        Game game = new Game("finished", NearHighScore);
        // ExitAd ends at game over and empties the loader; after PlayAgain, a crash at lap 1 no
        // longer shows the prompt, and the host reports that WatchAd cannot be clicked.
        CrashAtLapOne(game);
        game.Run("click ExitAd");
        Assert.Equal(UIState.GameOverScreen, UI.instance.State);
        Assert.False(Game.Find("AdPromptCanvas").activeSelf);
        Assert.Equal(0f, UI.instance.loader.fillAmount);
        game.Run("wait 5.2", "click PlayAgain");
        CrashAtLapOne(game);
        Assert.DoesNotContain("AdPromptCanvas", game.Canvases());
        Assert.Contains("Nothing to click: WatchAd", game.Run("click WatchAd"));
    }
}

public class ShopTests
{
    [Fact]
    public void BuyingABoostSpendsGemsSetsTheChanceAndLocksTheShop()
    {
        // With 25 gems and no ad, the game-over shop enables Buy20 but dims and disables Buy30,
        // which costs more than the saved total.
        Game game = new Game("none", new[] { "int\tCurrent Gems\t25" });
        game.Run("click Play");
        Game.DropAhead("Asteroid");
        string screen = game.Run("wait 0.1");
        Assert.Contains("[Buy20] Boost x3 for 20 gems\n", screen);
        Assert.Contains("[Buy30] Boost x4 for 30 gems (dimmed) (disabled)", screen);
        // The host refuses clicks on a disabled button.
        Assert.Contains("Nothing to click: Buy30", game.Run("click Buy30"));
        screen = game.Run("click Buy20");
        Assert.Contains("UISounds plays BoostBuy", screen);
        // The total is shown on a single TotalGems line reading 25 - 20 = 5, and that value is
        // also saved to prefs.
        Assert.Single(screen.Split('\n'), l => l.Contains("TotalGems:"));
        Assert.Contains("TotalGems: 5\n", screen);
        Assert.Equal(5, UI.currentGems);
        Assert.Equal(5, PlayerPrefs.GetInt("Current Gems"));
        // Buy20 sets chanceBoost to 3. The boost stays through PlayAgain and is back at 1 after
        // that round's crash.
        Assert.Equal(3f, Generator.instance.chanceBoost);
        Assert.Contains("[Buy10] Boost x2 for 10 gems (dimmed) (disabled)", game.Run());
        game.Run("click PlayAgain");
        Assert.Equal(3f, Generator.instance.chanceBoost);
        Game.DropAhead("Asteroid");
        game.Run("wait 0.1");
        Assert.Equal(1f, Generator.instance.chanceBoost);
    }

    /// <summary>
    /// ShopObjects holds the three paid items at 0..2 and their free-for-ad versions at 3..5; in
    /// the first game exactly one free item shows, in place of its paid one.
    /// </summary>
    [Fact]
    public void EveryFifthGameOffersAFreeBoostForAnAd()
    {
        Game game = new Game("finished", new[] { "int\tCurrent Gems\t0" });
        game.Run("click Play");
        BoostPowerUpBuy shop = BoostPowerUpBuy.instance;
        int free = Enumerable.Range(3, 3).Single(i => shop.ShopObjects[i].activeSelf);
        Assert.False(shop.ShopObjects[free - 3].activeSelf);
        // Setting adCheckPoint, as an ad continue does, makes the crash go straight to the
        // game-over screen and its shop.
        PlayerMovement.instance.adCheckPoint = true;
        Game.DropAhead("Asteroid");
        Assert.Contains("Ad: rewardedVideo", game.Run("wait 0.1", "click " + shop.ShopObjects[free].name));
        // A free item's boost is its index minus 1: item 3 gives 2, item 4 gives 3 and item 5
        // gives 4.
        Assert.Equal(free - 1f, Generator.instance.chanceBoost);
        // After the free boost, the paid items return and the free ones hide, and Buy10 is
        // disabled with 0 gems.
        Assert.True(Enumerable.Range(0, 3).All(i => shop.ShopObjects[i].activeSelf && !shop.ShopObjects[i + 3].activeSelf));
        Assert.False(shop.buy10PercentButton.enabled);

        // Over five more games the free offer returns only in the fifth, and not even then when
        // RnDBoost is 6; SingleOrDefault gives 0 when no free item shows.
        for (int round = 1; round <= 5; round++)
        {
            game.Run("click PlayAgain");
            free = Enumerable.Range(3, 3).SingleOrDefault(i => shop.ShopObjects[i].activeSelf);
            Assert.Equal(round == 5 && shop.RnDBoost != 6, free > 0);
            PlayerMovement.instance.adCheckPoint = true;
            Game.DropAhead("Asteroid");
            game.Run("wait 0.1");
        }
        // With the ad answer switched to "none", clicking the free item shows no ad but still
        // grants the boost and hides the item.
        Environment("none");
        Assert.DoesNotContain("Ad:", game.Run("click " + shop.ShopObjects[free].name));
        Assert.Equal(free - 1f, Generator.instance.chanceBoost);
        Assert.False(shop.ShopObjects[free].activeSelf);
    }

    /// <summary>
    /// Sets the same ADS variable as the Game constructor, then calls Advertisement.Initialize
    /// again.
    /// </summary>
    static void Environment(string ads)
    {
        System.Environment.SetEnvironmentVariable("ADS", ads);
        Advertisement.Initialize("1234567");
    }
}

public class GlobalSettingsTests
{
    [Fact]
    public void SlowDownEasesTheSpeedDownHoldsItAndEasesBack()
    {
        Game game = new Game();
        GlobalSettings settings = Game.Get<GlobalSettings>("GlobalSettings");
        List<float> changes = new List<float>();
        // SpeedChanged reports each step, so more than two values show that the speed eases down
        // rather than jumping.
        settings.SpeedChanged += (sender, e) => changes.Add(e.newValue);
        game.Run("send GlobalSettings SlowDown", "wait 0.6");
        Assert.Equal(0.33f, settings.speed);
        Assert.True(changes.Count > 2);
        Assert.Equal(0.33f, changes.Last());
        float modified = settings.timeModified;
        Assert.Contains("speed = 0.33", game.Run("wait 1", "inspect GlobalSettings"));
        // Over one second at speed 0.33, timeModified grows by 50 steps of 0.02, each scaled by
        // the speed: 0.33, to three places.
        Assert.Equal(modified + 50 * 0.02f * 0.33f, settings.timeModified, 3);
        // The slow speed still holds at 0.6 + 1 + 3.8 = 5.4 s and is back to 1 by 6.1 s.
        game.Run("wait 3.8");
        Assert.Equal(0.33f, settings.speed);
        game.Run("wait 0.7");
        Assert.Equal(1f, settings.speed);
        Assert.Equal(1f, changes.Last());
    }
}
