/*
 * Checks the first screens of a fresh start: the menu buttons and the load entry in Player.log. It
 * also checks that the race and option windows open and close back to the menu, and that saved
 * data comes back on the next start.
 */
using System.IO;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheMenuAndLogsTheLoad()
    {
        Game game = new Game();
        string screen = game.Do();
        foreach (string b in new[] { "race", "freerun", "option", "record", "screenshot", "ad" }) Assert.Contains("button " + b + "\n", screen);
        // The log file is written into the game's own save folder, so each test reads only its own
        // run.
        Assert.Contains("Load:_PlayTimes:", File.ReadAllText(Path.Combine(game.Dir, "Player.log")));
    }

    [Fact]
    public void RaceAndOptionWindowsOpenAndCloseBackToTheMenu()
    {
        Game game = new Game();
        string screen = game.Do("tap race");
        // Splitting on the text and subtracting one counts its occurrences, so exactly one terrain
        // button must show.
        Assert.Equal(1, screen.Split("button terrain").Length - 1);
        Assert.Contains("text name: はじまりの丘", screen);
        Assert.Contains("button race", game.Do("wait 1", "tap back"));
        screen = game.Do("tap option");
        Assert.Contains("text version: 1.0.3", screen);
        Assert.Contains("slider x-sensitivity", screen);
        Assert.Contains("slider y-sensitivity", screen);
        Assert.Contains("button race", game.Do("tap close"));
    }

    [Fact]
    public void SavesLastIntoTheNextStart()
    {
        Game game = new Game();
        game.Do("tap option", "type name kaze");
        UserData.StageBestTime[12] = 61.5f;
        // The best time is set and saved directly, so the restart's reset of statics leaves only
        // the save file to restore it.
        UserData.Save();

        game.Restart();
        Assert.Contains("field name: kaze", game.Do("tap option"));
        Assert.Equal(61.5f, UserData.StageBestTime[12]);
    }
}
