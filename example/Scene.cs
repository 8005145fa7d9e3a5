// Builds the game's scene in code, as the engine's scene file would: the scripts of src/ on named
// GameObjects, wired and valued as in the inspector. Clips, sprites and materials are blank named
// placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each helper below makes a fresh GameObject per call, and Build wires the components' fields
/// directly, as the inspector would.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The player and its shield sit on PlayerLayer and the rocket on RocketLayer. Build tells
    /// Physics2D to ignore that pair, and the engine's physics step skips ignored pairs, so a
    /// rocket never triggers the player or its shield.
    /// </summary>
    public const int PlayerLayer = 8;
    public const int RocketLayer = 9;

    /// <summary>
    /// Make parents with worldPositionStays false, so the new object keeps its local values under
    /// the parent. It sets the active flag last, and an object made inactive stays so until some
    /// code activates it.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Add puts one component of type T on a new object of that name.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Any text goes into a Text on the button's own object, which the host prints inside the
    /// button's line. With no action the button gets no listener, as happens for the joystick
    /// buttons.
    /// </summary>
    static Button Press(string name, GameObject parent, Action onClick, string text = null, bool active = true)
    {
        Button button = Make(name, parent, active).AddComponent<Button>();
        if (text != null) button.gameObject.AddComponent<Text>().text = text;
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// Every toggle is tagged SoundToggle. Its listener drops the new value and just calls
    /// onChange.
    /// </summary>
    static Toggle Switch(string name, GameObject parent, Action onChange)
    {
        Toggle toggle = Add<Toggle>(name, parent);
        toggle.tag = "SoundToggle";
        toggle.onValueChanged.AddListener(on => onChange());
        return toggle;
    }

    /// <summary>
    /// A panel is an object with a Canvas. A disabled canvas hides it and everything beneath it
    /// from the host's clicks and screen.
    /// </summary>
    static GameObject Panel(string name, bool enabled = true, GameObject parent = null)
    {
        Canvas canvas = Add<Canvas>(name, parent);
        canvas.enabled = enabled;
        return canvas.gameObject;
    }

    static AudioSource Source(string name, string clip = null)
    {
        AudioSource source = Add<AudioSource>(name);
        if (clip != null) source.clip = new AudioClip(clip);
        return source;
    }

    /// <summary>
    /// Loader returns the loader's object, inactive. Its filler's step is the inverse of its time
    /// (3 s gives about 0.333, 5 s gives 0.2), and it has an Image at fill 0 and a Timer label as a
    /// child.
    /// </summary>
    static GameObject Loader(string name, GameObject canvas, bool continueToPlay, float time)
    {
        RoundedLoaderFiller filler = Add<RoundedLoaderFiller>(name, canvas);
        filler.gameObject.SetActive(false);
        filler.continueToPlay = continueToPlay;
        filler.time = time;
        filler.step = 1f / time;
        filler.roundedLoader = filler.gameObject.AddComponent<Image>();
        filler.roundedLoader.fillAmount = 0f;
        filler.timerText = Label("Timer", filler.gameObject);
        return filler.gameObject;
    }

    /// <summary>
    /// Each prefab gets an AngleHolder, the given tag and a circle collider of radius 0.5, and sits
    /// under the Prefabs root passed in.
    /// </summary>
    static GameObject OrbitObject(string name, GameObject prefabs, string tag)
    {
        GameObject go = Make(name, prefabs);
        go.tag = tag;
        go.AddComponent<AngleHolder>();
        go.AddComponent<CircleCollider2D>().radius = 0.5f;
        return go;
    }

    /// <summary>
    /// Each achievement holds a single rule of operand &gt;= value. Goal(2, "Gem Hunter", Gems, 10,
    /// 10) holds Gems &gt;= 10 and a reward of 10.
    /// </summary>
    static Achievement Goal(int id, string name, AchievementOperand operand, int value, int reward)
    {
        AchievementRule rule = new AchievementRule { achievementOperand = operand, achievementOperator = AchievementOperator.GreaterOrEqualThan, Value = value };
        return new Achievement { idMedal = id, Name = name, reward = reward, rules = new[] { rule } };
    }

    public static void Build()
    {
        // The same explosion clip goes to the shield's destroyer, the player and the rocket.
        AudioClip buttonSound = new AudioClip("Button"), explosion = new AudioClip("AsteroidExplosion");

        // Managers
        Rotator rotator = Add<Rotator>("Rotator");
        rotator.startingIdleTime = 3f;
        rotator.speedDelta = 0.02f;
        rotator.startSpeed = 0.5f;
        rotator.endSpeed = 1.2f;
        Generator generator = Add<Generator>("Generator");
        UI ui = Add<UI>("UI");
        AchievementSystem achievements = Add<AchievementSystem>("AchievementSystem");
        achievements.tag = "AchievmentSystem";
        PlayAd playAd = Add<PlayAd>("PlayAd");
        playAd.androidGameId = 1234567;
        BoostPowerUpBuy shop = Add<BoostPowerUpBuy>("Shop");
        AudioManager audio = Add<AudioManager>("Audio");
        VirtualJoystickPosition joysticks = Add<VirtualJoystickPosition>("Joysticks");
        Add<GlobalSettings>("GlobalSettings").uiMat = new Material("UI");
        Add<TimeManagment>("TimeManagment");
        Add<MoonCamera>("Main Camera");
        Add<AutoRotate>("Moon").speed = 5f;
        Add<OrbitMovement>("Satellite").transform.position = new Vector3(0f, 9f, 0f);
        // Build makes one lane per player height constant, each named by its height and scaled to
        // it, drawn in half-transparent white.
        foreach (float height in new[] { PlayerMovement.HEIGHTLow, PlayerMovement.HEIGHTMiddle, PlayerMovement.HEIGHTHigh })
        {
            OrbitLane lane = Add<OrbitLane>("Lane " + height);
            lane.scale = height;
            lane.laneColor = new Color(1f, 1f, 1f, 0.5f);
        }

        // Only Music gets a clip, Theme, played at 0.3 volume; the other sources start without
        // one.
        AudioSource music = Source("Music", "Theme"), uiSounds = Source("UISounds");
        AudioSource playerAudio = Source("PlayerAudio"), pickUpAudio = Source("PickUpAudio"), asteroidAudio = Source("AsteroidAudio");
        music.volume = 0.3f;

        // Player
        GameObject player = Make("Player");
        player.layer = PlayerLayer;
        player.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.timer = 5f;
        DebugPlayerMovement debugMovement = player.AddComponent<DebugPlayerMovement>();
        debugMovement.scale = 2f;
        debugMovement.xPositiveDirection = new Color(1f, 0f, 0f, 1f);
        debugMovement.xNegativeDirection = new Color(0f, 1f, 0f, 1f);
        debugMovement.yPositiveDirection = new Color(0f, 0f, 1f, 1f);
        debugMovement.yNegativeDirection = new Color(1f, 1f, 0f, 1f);
        // The player's own collider sits on the player object, which is scaled by half. Its sprite
        // is on a child.
        player.AddComponent<CircleCollider2D>().radius = 0.5f;
        SpriteRenderer sprite = Add<SpriteRenderer>("Sprite", player);
        // The shield starts inactive as a child of the player, with its own collider on
        // PlayerLayer and the asteroid destroyer. While inactive it takes no part in physics.
        GameObject shield = Make("Shield", player, false);
        shield.layer = PlayerLayer;
        shield.AddComponent<CircleCollider2D>().radius = 0.5f;
        DestoryAsteroid destroyer = shield.AddComponent<DestoryAsteroid>();
        destroyer.asteroidSource = asteroidAudio;
        destroyer.asteroidExplosion = explosion;
        // This covers every pair of a PlayerLayer object and a RocketLayer object, so rockets pass
        // through both the player and the shield.
        Physics2D.IgnoreLayerCollision(PlayerLayer, RocketLayer);

        movement.shieldObject = shield;
        // The shield's Animator goes on the shield object itself. The gem collector's Animator
        // gets its own child of the player.
        movement.shieldAnimatior = shield.AddComponent<Animator>();
        movement.gemCollector = Add<Animator>("GemCollector", player);
        movement.myImage = sprite;
        movement.playerAudioSource = playerAudio;
        movement.PickUpAudioSource = pickUpAudio;
        movement.powerUpPickupSound = new AudioClip("PowerUpPickup");
        movement.gemPickupSound = new AudioClip("GemPickup");
        movement.crashSound = new AudioClip("Crash");
        movement.thrustSound1 = new AudioClip("Thrust1");
        movement.thrustSound2 = new AudioClip("Thrust2");
        movement.thrustSound3 = new AudioClip("Thrust3");
        movement.shieldSound = new AudioClip("Shield");
        movement.asteroidExplosion = explosion;
        movement.trapPickUpSound = new AudioClip("TrapPickUp");
        movement.shieldHitSound = new AudioClip("ShieldHit");
        movement.playAdInstance = playAd;

        // Game screen
        GameObject game = Panel("GameCanvas");
        ui.lapsGameplayText = Label("Laps", game, "Laps 0");
        ui.gemsGameplayText = Label("Gems", game, "0");
        GameObject fps = Make("Fps", game);
        // Fps is given a Text on its own object.
        fps.AddComponent<Fps>().text = fps.AddComponent<Text>();
        achievements.achievementsText = Label("AchievementsCount", game);
        // The trap indicator starts inactive with an Animator and a Text child. AchievementsInGame
        // likewise starts inactive with a fixed message.
        GameObject trapIndicator = Make("TrapIndicator", game, false);
        ui.trapIndicatorGO = trapIndicator;
        ui.trapIndicatorAnim = trapIndicator.AddComponent<Animator>();
        ui.trapIndicatorText = Label("Text", trapIndicator);
        achievements.AchievementsInGame = Make("AchievementsInGame", game, false);
        achievements.AchievementsInGame.AddComponent<Text>().text = "Achievement unlocked!";
        Sprite up = new Sprite("up"), down = new Sprite("down");
        GameObject[] panels = { Make("LeftJoystick", game), Make("RightJoystick", game) };
        // Both joystick panels get an Up and a Down button with sprites and the move components,
        // but no click listener. Each pass overwrites UpBtn and DownBtn, so the player ends up
        // holding the RightJoystick's pair.
        foreach (GameObject panel in panels)
        {
            Button upButton = Press("Up", panel, null), downButton = Press("Down", panel, null);
            upButton.gameObject.AddComponent<Image>().sprite = up;
            upButton.gameObject.AddComponent<MoveUpButton>();
            downButton.gameObject.AddComponent<Image>().sprite = down;
            downButton.gameObject.AddComponent<MoveDownButton>();
            movement.UpBtn = upButton;
            movement.DownBtn = downButton;
        }
        movement.UpBtnSprite = up;
        movement.DownBtnSprite = down;
        joysticks.leftJoystick = panels[0];
        joysticks.rightJoystick = panels[1];

        // Main menu
        GameObject menu = Panel("MainMenuCanvas");
        // The main menu's buttons call UI methods directly, as the later Back and MainMenu buttons
        // do.
        Press("Play", menu, ui.PlayAgain, "Play");
        Press("Achievements", menu, ui.ShowAchievements, "Achievements");
        Press("Settings", menu, ui.ShowSettings, "Settings");
        Press("Quit", menu, ui.Quit, "Quit");
        ui.gemPreviewMainMenu = Label("TotalGems", menu);

        // Results, with the game-over menu and shop inside
        GameObject stats = Panel("StatsCanvas");
        ui.stats = stats.GetComponent<Canvas>();
        ui.LapsText = Label("Laps", stats);
        ui.GemsText = Label("Gems", stats);
        ui.highScoreLapsText = Label("HighScoreLaps", stats);
        ui.highScoreGemsText = Label("HighScoreGems", stats);
        ui.scoreLabel = Label("ScoreLabel", stats, "Score");
        ui.blinkingAnim = ui.scoreLabel.gameObject.AddComponent<Animator>();
        ui.rewardPreviewText = Label("Reward", stats);
        ui.gemPreview = Label("TotalGems", stats);
        // GameOverCanvas starts disabled inside StatsCanvas, so its buttons stay hidden until it
        // is enabled, and again whenever the stats canvas is disabled. UI and the player share
        // this one Canvas.
        GameObject gameOver = Panel("GameOverCanvas", false, stats);
        ui.gameOverCanvas = movement.gameOverCanvas = gameOver.GetComponent<Canvas>();
        Press("PlayAgain", gameOver, ui.PlayAgain, "Play again");
        Press("MainMenu", gameOver, ui.ShowMainMenu, "Main menu");
        // The prices 10, 20 and 30 match the gem counts on the buttons' labels.
        shop.payFor1oPercent = 10;
        shop.payFor2oPercent = 20;
        shop.payFor3oPercent = 30;
        shop.buy10PercentButton = Press("Buy10", gameOver, shop.Buy10Percent, "Boost x2 for 10 gems");
        shop.buy20PercentButton = Press("Buy20", gameOver, shop.Buy20Percent, "Boost x3 for 20 gems");
        shop.buy30PercentButton = Press("Buy30", gameOver, shop.Buy30Percent, "Boost x4 for 30 gems");
        // The shop's texts are the labels on the buy buttons themselves.
        shop.buy10PercentText = shop.buy10PercentButton.GetComponent<Text>();
        shop.buy20PercentText = shop.buy20PercentButton.GetComponent<Text>();
        shop.buy30PercentText = shop.buy30PercentButton.GetComponent<Text>();
        // ShopObjects lists the three paid buttons first, then three free ones built inactive. The
        // host neither lists nor clicks the free ones until something activates them.
        shop.ShopObjects = new List<GameObject>
        {
            shop.buy10PercentButton.gameObject, shop.buy20PercentButton.gameObject, shop.buy30PercentButton.gameObject,
            Press("Free10", gameOver, shop.GiveAway10Percent, "Free boost x2", false).gameObject,
            Press("Free20", gameOver, shop.GiveAway20Percent, "Free boost x3", false).gameObject,
            Press("Free30", gameOver, shop.GiveAway30Percent, "Free boost x4", false).gameObject,
        };
        // The shop's gem text is the same TotalGems label as ui.gemPreview on the stats screen.
        shop.currentGemstext = ui.gemPreview;
        shop.UISoundManager = uiSounds;
        shop.boostBuySound = new AudioClip("BoostBuy");

        // Achievements
        GameObject medals = Panel("AchievementsCanvas");
        // The ids 1 to 4 also name the medals built below.
        achievements.achievements = new[]
        {
            Goal(1, "First Lap", AchievementOperand.Laps, 1, 5),
            Goal(2, "Gem Hunter", AchievementOperand.Gems, 10, 10),
            Goal(3, "Trapped", AchievementOperand.Traps, 1, 5),
            Goal(4, "Asteroid Breaker", AchievementOperand.AsteroidsDestroyed, 3, 10),
        };
        // Each achievement gets a medal tagged Medal, holding a MedalAction with the same id, its
        // name as Text, an inactive Unlocked image and an active Locked image.
        foreach (Achievement goal in achievements.achievements)
        {
            GameObject medal = Make("Medal" + goal.idMedal, medals);
            medal.tag = "Medal";
            medal.AddComponent<MedalAction>().idMedal = goal.idMedal;
            medal.AddComponent<Text>().text = goal.Name;
            Make("Unlocked", medal, false).AddComponent<Image>().sprite = new Sprite("medal");
            Make("Locked", medal).AddComponent<Image>().sprite = new Sprite("locked");
        }
        achievements.achievementSound1 = new AudioClip("Achievement1");
        achievements.achievementSound2 = new AudioClip("Achievement2");
        // With three active TotalGems labels, inspect and send reach the main menu's one, made
        // first.
        ui.gemPreviewAchievment = Label("TotalGems", medals);
        Press("Back", medals, ui.ShowMainMenu, "Back");

        // The loading canvas holds only its message.
        GameObject loading = Panel("LoadingCanvas");
        Label("Text", loading, "Loading...");

        // Settings
        GameObject settings = Panel("SettingsCanvas");
        // One Sounds toggle serves UI, the player, the joysticks and the audio manager. Music is a
        // second toggle, and both call ControllSound on any change.
        ui.soundsToggle = movement.soundsToggle = joysticks.soundsTogle = audio.soundsToggle = Switch("Sounds", settings, audio.ControllSound);
        audio.musicToggle = Switch("Music", settings, audio.ControllSound);
        audio.sourceToAffect = music;
        // One UI sound source and one button clip are shared by the audio manager, the joysticks
        // and UI.
        audio.UISoundManager = joysticks.UISoundManager = ui.UISounds = uiSounds;
        audio.buttonSound = joysticks.buttonSound = ui.buttonSound = buttonSound;
        ui.playSound = new AudioClip("Play");
        Press("JoystickLeft", settings, joysticks.LeftVirtualJoystick, "Joystick left");
        Press("JoystickRight", settings, joysticks.RightVirtualJoystick, "Joystick right");
        // DeleteData is built without an action. Its listener comes from a component added to its
        // own object.
        Button delete = Press("DeleteData", settings, null, "Delete all data");
        delete.onClick.AddListener(delete.gameObject.AddComponent<DeletaALlDataPlayerPrefsUI>().DeleteAllPlayerPrefsData);
        Press("Back", settings, ui.ShowMainMenu, "Back");

        // Ad prompt and the two countdowns
        GameObject prompt = Panel("AdPromptCanvas");
        Label("Question", prompt, "Watch an ad to continue?");
        movement.WatchAd = Press("WatchAd", prompt, movement.WatchAdonClick, "Watch ad");
        Press("ExitAd", prompt, ui.ExitAdPrompt, "No thanks");
        // ContinueCanvas starts disabled and holds radialLoader2 (continues play, 3 s).
        // radialLoader1 (5 s) sits in AdLoaderCanvas, which is enabled, but both loader objects
        // start inactive.
        GameObject continueCanvas = Panel("ContinueCanvas", false);
        ui.loader2Ref = continueCanvas.GetComponent<Canvas>();
        movement.radialLoader2 = Loader("radialLoader2", continueCanvas, true, 3f);
        movement.radialLoader1 = Loader("radialLoader1", Panel("AdLoaderCanvas"), false, 5f);
        // UI's loader and the player's loaderRef are one Image, the fill of radialLoader1.
        ui.loader = movement.loaderRef = movement.radialLoader1.GetComponent<Image>();

        // The continue and game-over canvases are not in this array: UI reaches them through
        // loader2Ref and gameOverCanvas.
        ui.canvases = new[] { game, menu, stats, medals, loading, settings, prompt, game }
            .Select(c => c.GetComponent<Canvas>()).ToArray();
        ui.instanceRotor = rotator;
        ui.instanceGenerator = generator;

        // Prefabs for the Generator, under an inactive root
        GameObject prefabs = Make("Prefabs", null, false);
        // Asteroids are tagged Kill and carry ConstantLocalRotation at angle 90. Gems are tagged
        // Gem, and traps stay Untagged.
        GameObject asteroid = OrbitObject("Asteroid", prefabs, "Kill");
        asteroid.AddComponent<ConstantLocalRotation>().angle = 90f;
        generator.asteroidMaster = asteroid;
        generator.gemMaster = OrbitObject("Gem", prefabs, "Gem");
        generator.trapMaster = OrbitObject("Trap", prefabs, "Untagged");
        GameObject rocketPowerUp = OrbitObject("RocketPowerUp", prefabs, "PowerUp");
        // The rocket is an inactive child of the rocket power-up, tagged Rocket and placed on
        // RocketLayer.
        GameObject rocket = Make("Rocket", rocketPowerUp, false);
        rocket.tag = "Rocket";
        rocket.layer = RocketLayer;
        RocketMovement rocketMovement = rocket.AddComponent<RocketMovement>();
        rocketMovement.counter = 3f;
        rocketMovement.asteroidExplosion = explosion;
        DebugRocketMovement debugRocket = rocket.AddComponent<DebugRocketMovement>();
        debugRocket.color = new Color(1f, 0.5f, 0f, 1f);
        debugRocket.scale = 2f;
        rocket.AddComponent<CircleCollider2D>().radius = 0.5f;
        // There are two power-ups, each with a chance of 0.3.
        generator.powerups = new[]
        {
            new Powerup { powerupMaster = rocketPowerUp, chance = 0.3f },
            new Powerup { powerupMaster = OrbitObject("ShieldPowerUp", prefabs, "ShieldPowerUp"), chance = 0.3f },
        };
    }
}
