/*
 * Checks the main menu at launch: the saved gems, high scores and achievements are read from
 * prefs, and an id in the saved achievement list that matches no achievement is passed over
 * without an error.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void LaunchShowsTheMainMenuWithSavedGemsScoresAndMedals()
    {
        // Achievements are saved as a comma-separated list of ids, so "1,3," marks medals 1 and 3
        // and the entry at index 2 as achieved.
        Game game = new Game(prefs: new[] { "int\tCurrent Gems\t42", "int\tHighScoreLaps\t7", "int\tHighScoreGems\t9", "string\tAchievements\t1,3," });
        string screen = game.Run();
        // The first printed line is the theme music, the screen begins with a "== " line, and
        // MainMenuCanvas heads its third line.
        Assert.StartsWith("Music plays Theme\n== ", screen);
        Assert.StartsWith("MainMenuCanvas", screen.Split('\n')[2]);
        Assert.Contains("TotalGems: 42", screen);
        Assert.Equal(7, UI.highScoreLaps);
        Assert.Equal(9, UI.highScoreGems);
        Assert.True(Game.Find("Medal1").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Game.Find("Medal1").transform.GetChild(1).gameObject.activeSelf);
        Assert.False(Game.Find("Medal2").transform.GetChild(0).gameObject.activeSelf);
        Assert.True(AchievementSystem.instance.achievements[2].Achieved);
        Assert.Equal("Achievements: 2", AchievementSystem.instance.achievementsText.text);
    }

    [Fact]
    public void ASavedIdOfNoAchievementIsPassedOver()
    {
        string launch = new Game(prefs: new[] { "string\tAchievements\t9,3," }).Run();
        Assert.DoesNotContain("Error in", launch);
        Assert.True(Game.Find("Medal3").transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal("Achievements: 1", AchievementSystem.instance.achievementsText.text);
    }
}
