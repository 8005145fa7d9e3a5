/*
 * Walks through the menus. Each state shows its own canvas, and buttons on hidden canvases answer
 * "Nothing to click". Settings switch music, sounds and the joystick side, DeleteData removes the
 * prefs file, and both Quit and Escape end the host.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void EachScreenIsTheCanvasOfItsStateAndHiddenButtonsCannotBeClicked()
    {
        Game game = new Game(prefs: new string[0]);
        game.Run("click Achievements");
        Assert.Equal(UIState.AchievementsScreen, UI.instance.State);
        Assert.Equal(new[] { "AchievementsCanvas", "AdLoaderCanvas" }, game.Canvases());
        Assert.Contains("Medal4: Asteroid Breaker", game.Run());
        // Play sits on the hidden main menu, so the click does nothing and the state stays
        // unchanged.
        Assert.Contains("Nothing to click: Play", game.Run("click Play"));
        Assert.Equal(UIState.AchievementsScreen, UI.instance.State);
        game.Run("click Back", "click Settings");
        Assert.Equal(UIState.SettingsScreen, UI.instance.State);
        Assert.Equal("SettingsCanvas", game.Canvases()[0]);
        game.Run("click Back");
        Assert.Equal(UIState.MainMenu, UI.instance.State);
        Assert.Equal("MainMenuCanvas", game.Canvases()[0]);
    }

    [Fact]
    public void SettingsSwitchMusicSoundsAndJoysticks()
    {
        Game game = new Game(prefs: new string[0]);
        game.Run("click Settings");
        AudioSource music = Game.Get<AudioSource>("Music");
        Assert.Contains("Music stops Theme", game.Run("click Music"));
        // Music is switched by volume: 0 when off and 0.3 when on.
        Assert.Equal(0f, music.volume);
        Assert.Contains("Music plays Theme", game.Run("click Music"));
        Assert.Equal(0.3f, music.volume);
        Assert.Contains("UISounds stops Button", game.Run("click Sounds"));
        // With sounds off, later button clicks play no UISounds clip.
        Assert.DoesNotContain("UISounds plays", game.Run("click JoystickLeft", "click Back", "click Achievements"));
        Assert.True(Game.Find("LeftJoystick").activeSelf);
        Assert.False(Game.Find("RightJoystick").activeSelf);
        game.Run("click Back", "click Settings", "click JoystickRight");
        Assert.False(Game.Find("LeftJoystick").activeSelf);
        Assert.True(Game.Find("RightJoystick").activeSelf);
    }

    [Fact]
    public void DeleteDataErasesEverySavedValue()
    {
        Game game = new Game(prefs: new[] { "int\tCurrent Gems\t42", "int\tHighScoreLaps\t7", "string\tAchievements\t1," });
        game.Run("click Settings", "click DeleteData");
        // DeleteData removes the whole file, so the next launch starts with zero gems, no high
        // score and no medals.
        Assert.False(File.Exists(Game.Prefs));
        game = new Game();
        Assert.Contains("TotalGems: 0", game.Run());
        Assert.Equal(0, UI.highScoreLaps);
        Assert.False(Game.Find("Medal1").transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void QuitButtonAndEscapeEndTheProgram()
    {
        Game game = new Game();
        Assert.Contains("Application.Quit", game.Run("click Quit"));
        Assert.True(game.Host.Ended);
        // Quit also sets isShuttingDown; the next Game resets it along with the other statics, so
        // the second launch keeps running until Escape.
        Assert.True(GlobalSettings.isShuttingDown);
        game = new Game();
        Assert.False(game.Host.Ended);
        game.Run("key Escape");
        Assert.True(game.Host.Ended);
    }
}
