/*
 * Plays rounds through the host to check lane movement, the speed-up and lap count, pickups,
 * traps, the shield and rocket power-ups, achievements, the end of a round without an ad, and the
 * cheat keys. Objects are placed with Game.Drop or DropAhead at the player's Height and a chosen
 * angle, and time passes only through wait commands. Where an object lies is therefore always
 * judged against Rotator.ANGLE, with Rotator.Direction turning "ahead" into a positive difference.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    /// <summary>
    /// The player's distance from the origin, which is the height of its current lane.
    /// </summary>
    static float Height { get { return PlayerMovement.instance.transform.position.magnitude; } }

    [Fact]
    public void ARoundTurnsThePlayerSpeedsUpCountsLapsAndSpawnsAhead()
    {
        // Ad answer "none" and empty prefs keep crashes from prompting and start with no high
        // score.
        Game game = new Game("none", new string[0]);
        game.Run("click Play", "key G");
        Assert.Equal(UIState.GameScreen, UI.instance.State);
        Assert.Equal("GameCanvas", game.Canvases()[0]);
        game.Run("wait 20");
        // After 20 s the speed is above its 0.5 start but below 1.2, which it reaches and holds by
        // 60 s.
        Assert.True(Rotator.speed > 0.5f && Rotator.speed < 1.2f);
        Assert.True(Rotator.LAP >= 2);
        Assert.Contains("Laps: Laps " + Rotator.LAP + "\n", game.Run());
        AngleHolder[] spawned = Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<AngleHolder>()).Where(a => a != null).ToArray();
        Assert.Contains(spawned, a => a.tag == "Kill");
        Assert.Contains(spawned, a => a.tag == "Gem");
        // At least one object lies more than one radian ahead; multiplying by Direction makes
        // "ahead" positive in either direction of travel.
        Assert.Contains(spawned, a => (a.myAngle - Rotator.ANGLE) * Rotator.Direction > 1f);
        game.Run("wait 40");
        Assert.Equal(1.2f, Rotator.speed, 3);
    }

    [Fact]
    public void ARoundHoldsTheStartSpeedForTheIdleTimeFromItsStart()
    {
        Game game = new Game("none", new string[0]);
        // Five idle seconds on the menu must not count: 0.9 s into the round the speed is still
        // 0.5, and it rises within 3 more seconds.
        game.Run("wait 5", "click Play", "key G", "wait 0.9");
        Assert.Equal(0.5f, Rotator.speed);
        game.Run("wait 3");
        Assert.True(Rotator.speed > 0.5f);
    }

    [Fact]
    public void ArrowsAndButtonsMoveBetweenTheThreeLanesAndNoFurther()
    {
        Game game = new Game("none", new string[0]);
        // Up from the middle lane reaches the high lane, and further ups by key or button keep the
        // player there; three downs from high stop at low.
        game.Run("click Play", "key UpArrow");
        Assert.Equal(PlayerMovement.HEIGHTHigh, Height, 3);
        game.Run("key UpArrow", "click Up", "wait 0.1");
        Assert.Equal(PlayerMovement.HEIGHTHigh, Height, 3);
        game.Run("click Down", "wait 0.1");
        Assert.Equal(PlayerMovement.HEIGHTMiddle, Height, 3);
        game.Run("key DownArrow", "click Down", "key DownArrow");
        Assert.Equal(PlayerMovement.HEIGHTLow, Height, 3);
    }

    [Fact]
    public void ReversedControlsSwapUpAndDownWithinTheSameLimits()
    {
        Game game = new Game("none", new string[0]);
        game.Run("click Play");
        // Setting ReverseCtrl swaps the buttons' sprites and their effect, so up from the middle
        // lane goes to low and downs go to high.
        PlayerMovement.instance.ReverseCtrl = true;
        Assert.Equal("down", PlayerMovement.instance.UpBtn.image.sprite.name);
        Assert.Equal("up", PlayerMovement.instance.DownBtn.image.sprite.name);
        game.Run("key UpArrow", "click Up");
        Assert.Equal(PlayerMovement.HEIGHTLow, Height, 3);
        game.Run("click Down", "key DownArrow", "key DownArrow");
        Assert.Equal(PlayerMovement.HEIGHTHigh, Height, 3);
    }

    [Fact]
    public void AGemInTheLaneIsCollected()
    {
        Game game = new Game("none", new string[0]);
        game.Run("click Play");
        Game.DropAhead("Gem");
        string output = game.Run("wait 0.2");
        Assert.Equal(1, UI.instance.Gems);
        Assert.Contains("PickUpAudio plays GemPickup", output);
        // The Gems readout is indented two spaces, which is also why Game.Canvases skips it.
        Assert.Contains("\n  Gems: 1\n", output);
        Assert.Equal("CollectGems", Game.Get<Animator>("GemCollector").lastState);
    }

    [Fact]
    public void ACrashWithoutAnAdEndsTheRoundSavesScoresAndCleansTheStage()
    {
        Game game = new Game("none", new[] { "int\tCurrent Gems\t5" });
        // God mode for 14 s gathers laps and gems and is switched off before the crash; a rocket
        // and reversed controls are set up so the end of the round can be seen clearing them.
        game.Run("click Play", "key G", "wait 14");
        int laps = Rotator.LAP, gems = UI.instance.Gems;
        Assert.True(laps >= 1 && gems > 0);
        Game.DropAhead("RocketPowerUp");
        game.Run("wait 0.1", "key G");
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Rocket"));
        PlayerMovement.instance.ReverseCtrl = true;
        Game.DropAhead("Asteroid");
        string output = game.Run("wait 0.1");

        Assert.Equal(UIState.GameOverScreen, UI.instance.State);
        Assert.Equal(new[] { "StatsCanvas", "GameOverCanvas", "AdLoaderCanvas" }, game.Canvases());
        Assert.Contains("PlayerAudio plays Crash", output);
        int rewards = AchievementSystem.instance.achievements.Where(a => a.Achieved).Sum(a => a.reward);
        Assert.True(rewards >= 5);
        // The saved total is the starting 5 plus achievement rewards plus gems collected; for
        // example, 3 gems and rewards of 5 give 13.
        Assert.Equal(5 + rewards + gems, UI.currentGems);
        Assert.Contains("Reward: " + rewards + "\n", output);
        Assert.Equal(laps, PlayerPrefs.GetInt("HighScoreLaps"));
        Assert.Equal(gems, PlayerPrefs.GetInt("HighScoreGems"));
        Assert.Equal(UI.currentGems, PlayerPrefs.GetInt("Current Gems"));
        Assert.Contains("ScoreLabel: High Score", output);
        Assert.Equal("BlinkHS", UI.instance.blinkingAnim.lastTrigger);
        // Buy30 is enabled only at 30 gems or more, while Buy10 is always enabled here, because
        // the total is at least 5 + 5 + 1 = 11.
        Assert.Equal(UI.currentGems >= 30, BoostPowerUpBuy.instance.buy30PercentButton.enabled);
        Assert.True(BoostPowerUpBuy.instance.buy10PercentButton.enabled);
        Assert.Equal(1f, Generator.instance.chanceBoost);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Rocket"));
        // The stage is reset: direction -2, speed 0.4, normal scale and normal controls.
        Assert.Equal(-2f, Rotator.direction);
        Assert.Equal(0.4f, Rotator.speed);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1f), PlayerMovement.instance.transform.localScale);
        Assert.False(PlayerMovement.instance.ReverseCtrl);
    }

    [Fact]
    public void TrapsReverseDirectionFlipAndSwapControlsForTenSeconds()
    {
        Game game = new Game("none", new string[0]);
        game.Run("click Play", "key G");
        Transform player = PlayerMovement.instance.transform;
        GameObject indicator = UI.instance.trapIndicatorGO;

        // The tag passed to DropAhead chooses the trap type; the indicator text names it, and the
        // indicator hides again within 2 s.
        Game.DropAhead("Trap", "ReverseDirection");
        Assert.Contains("TrapIndicator/Text: WRONG DIRECTION", game.Run("wait 0.1"));
        Assert.Equal(2f, Rotator.direction);
        Assert.Equal(-0.5f, player.localScale.x);
        Assert.Equal("Up", UI.instance.trapIndicatorAnim.lastTrigger);
        game.Run("wait 2");
        Assert.False(indicator.activeSelf);

        Game.DropAhead("Trap", "ReverseVertical");
        Assert.Contains("TrapIndicator/Text: UPSAID DOWN", game.Run("wait 0.1"));
        Assert.Equal(-0.5f, player.localScale.y);

        Game.DropAhead("Trap", "ReverseControls");
        Assert.Contains("TrapIndicator/Text: CONTROL SWITCH", game.Run("wait 0.1"));
        Assert.True(PlayerMovement.instance.ReverseCtrl);
        Assert.Equal("down", PlayerMovement.instance.UpBtn.image.sprite.name);
        Assert.Equal(3, UI.instance.Traps);

        // Each trap lasts about ten seconds: the direction trap, hit about 10 s before this check,
        // is over, while the two later traps end within the next 2.3 s.
        game.Run("wait 7.8");
        Assert.Equal(-2f, Rotator.direction);
        Assert.Equal(0.5f, player.localScale.x);
        Assert.Equal(-0.5f, player.localScale.y);
        game.Run("wait 2.3");
        Assert.Equal(0.5f, player.localScale.y);
        Assert.False(PlayerMovement.instance.ReverseCtrl);
    }

    [Fact]
    public void TheShieldDestroysAsteroidsAndTrapsForSixSeconds()
    {
        Game game = new Game("none", new string[0]);
        game.Run("click Play");
        Game.DropAhead("ShieldPowerUp");
        // The shield switches off 6 s after pickup.
        Assert.Contains("PickUpAudio plays Shield", game.Run("wait 0.1"));
        GameObject shield = PlayerMovement.instance.shieldObject;
        Assert.True(shield.activeSelf);
        Assert.Equal("ShieldActive", PlayerMovement.instance.shieldAnimatior.lastState);

        GameObject asteroid = Game.DropAhead("Asteroid");
        Assert.Contains("AsteroidAudio plays AsteroidExplosion", game.Run("wait 0.1"));
        Assert.False(asteroid.activeSelf);
        // The asteroid is broken and counted, and it does not end the round.
        Assert.Equal(1, UI.instance.AsteroidsDestroyed);
        Assert.Equal(UIState.GameScreen, UI.instance.State);
        Assert.False(Rotator.Pause);

        GameObject trap = Game.DropAhead("Trap", "ReverseControls");
        game.Run("wait 0.1");
        Assert.False(trap.activeSelf);
        // A trap hit while shielded is destroyed and not counted, so the controls stay normal.
        Assert.Equal(0, UI.instance.Traps);
        Assert.False(PlayerMovement.instance.ReverseCtrl);

        game.Run("wait 5.8");
        Assert.False(shield.activeSelf);

        Game.DropAhead("ShieldPowerUp");
        // A second pickup 4 s in restarts the six seconds: the shield is still on 6.5 s after the
        // first pickup and off 6.1 s after the second.
        game.Run("wait 4");
        Game.DropAhead("ShieldPowerUp");
        game.Run("wait 2.5");
        Assert.True(shield.activeSelf);
        game.Run("wait 3.6");
        Assert.False(shield.activeSelf);
    }

    [Fact]
    public void TheRocketFliesAheadOnItsLaneAndBreaksAsteroidsUntilItsCounterRunsOut()
    {
        Game game = new Game("none", new string[0]);
        game.Run("click Play");
        Game.DropAhead("RocketPowerUp");
        game.Run("wait 0.3");
        GameObject rocket = GameObject.FindGameObjectWithTag("Rocket");
        // The rocket is detached from the player and flies on the same lane, more than 0.1 radian
        // ahead after 0.3 s.
        Assert.Null(rocket.transform.parent);
        Vector3 p = rocket.transform.position;
        Assert.Equal(Height, p.magnitude, 2);
        float rocketAngle = (float)System.Math.Atan2(p.y, p.x);
        Assert.True((rocketAngle - Rotator.ANGLE) * Rotator.Direction > 0.1f);

        // A trap 0.3 radians and three asteroids 0.7, 1.0 and 1.3 radians ahead of the rocket:
        // within 2 s all are broken, each asteroid shrinks to scale 0, the rocket is gone, and the
        // trap's direction change never applies.
        GameObject trap = Game.Drop("Trap", Height, rocketAngle + Rotator.Direction * 0.3f, "ReverseDirection");
        GameObject[] asteroids = Enumerable.Range(1, 3).Select(i => Game.Drop("Asteroid", Height, rocketAngle + Rotator.Direction * (0.4f + 0.3f * i))).ToArray();
        game.Run("wait 2");
        Assert.False(trap.activeSelf);
        Assert.Equal(3, UI.instance.AsteroidsDestroyed);
        Assert.All(asteroids, a => Assert.Equal(0f, a.transform.localScale.x));
        Assert.True(rocket == null);
        Assert.Equal(-2f, Rotator.direction);
        Assert.Equal(UIState.GameScreen, UI.instance.State);
    }

    [Fact]
    public void AchievementsUnlockOnceAtALapsEndAndStaySaved()
    {
        Game game = new Game("none", new string[0]);
        game.Run("click Play", "key G");
        // Lap 1 unlocks the first achievement: its medal shows, its id is saved first, an
        // achievement clip plays, and the in-game banner hides about 4 s later.
        Assert.True(game.WaitFor(() => Rotator.LAP == 1, 10));
        Achievement firstLap = AchievementSystem.instance.achievements[0];
        Assert.True(firstLap.Achieved);
        Assert.True(AchievementSystem.instance.AchievementsInGame.activeSelf);
        Assert.True(Game.Find("Medal1").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Game.Find("Medal1").transform.GetChild(1).gameObject.activeSelf);
        Assert.StartsWith("1,", PlayerPrefs.GetString("Achievements"));
        Assert.Matches("Achievement[12]", PlayerMovement.instance.playerAudioSource.clip.name);
        game.Run("wait 4.1");
        Assert.False(AchievementSystem.instance.AchievementsInGame.activeSelf);
        Assert.True(game.WaitFor(() => Rotator.LAP == 3, 20));
        // By lap 3, pointsToAdd equals the sum of the rewards of every achievement unlocked so
        // far.
        Assert.Equal(AchievementSystem.instance.achievements.Where(a => a.Achieved).Sum(a => a.reward), UI.pointsToAdd);

        // A new launch reads the unlock back from the prefs file.
        game = new Game();
        Assert.True(Game.Find("Medal1").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(AchievementSystem.instance.achievements[0].Achieved);
    }

    [Fact]
    public void CheatsAndReadouts()
    {
        Game game = new Game("none", new string[0]);
        game.Run("click Play", "key G");
        Assert.True(Generator.instance.GodMode);
        game.Run("key G");
        Assert.False(Generator.instance.GodMode);
        string[] scales = { "1", "2", "4", "8" };
        // LeftAlt+Alpha1 to Alpha4 set the time scale to 1, 2, 4 and 8; the loop runs from 8
        // downward so it ends at normal speed.
        for (int i = 3; i >= 0; i--)
        {
            game.Run("key LeftAlt+Alpha" + (i + 1));
            Assert.Equal(scales[i], Time.timeScale.ToString());
        }
        Transform moon = Game.Find("Moon").transform, satellite = Game.Find("Satellite").transform;
        Vector3 satellitePosition = satellite.position;
        // At scale 1 Fps reads 60.00; the camera sits 6 units out along the player's angle at z
        // -10, and the moon turns 5 per second of Time.time.
        Assert.Contains("Fps: 60.00", game.Run("key G", "wait 3"));
        Vector3 camera = Game.Find("Main Camera").transform.position;
        Assert.Equal(Rotator.AngleVector.x * 6f, camera.x, 3);
        Assert.Equal(Rotator.AngleVector.y * 6f, camera.y, 3);
        Assert.Equal(-10f, camera.z);
        Assert.Equal(Time.time * 5f, moon.rotation.eulerZ, 1);
        Assert.NotEqual(satellitePosition.x, satellite.position.x);
        Quaternion spin = Engine.Objects.First(o => o.name == "Asteroid" && o.activeInHierarchy).transform.rotation;
        game.Run("wait 0.5");
        Assert.NotEqual(spin.z, Engine.Objects.First(o => o.name == "Asteroid" && o.activeInHierarchy).transform.rotation.z);

        Game.DropAhead("RocketPowerUp");
        // With a rocket picked up, the gizmos command prints three wire spheres, among them radii
        // 11.50 and 14.50, and five rays.
        string gizmos = game.Run("wait 0.1", "gizmos");
        Assert.Equal(3, gizmos.Split("wire sphere").Length - 1);
        Assert.Contains("radius 11.50", gizmos);
        Assert.Contains("radius 14.50", gizmos);
        Assert.Equal(5, gizmos.Split("Gizmos: ray").Length - 1);
    }
}
