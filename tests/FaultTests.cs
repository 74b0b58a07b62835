/*
 * Drives whole play sessions through Game, where each Restart resets the game's static fields and
 * starts again on the same save folder. A test can seed UserData fields first, send tap, wait,
 * slide and type commands, then check the printed screen text. One test runs a race and checks the
 * play count, then checks that a sensitivity setting survives restarts. Another checks tree
 * placement on a course's terrain, and the last checks the ad load order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FaultTests
{
    [Fact]
    public void FreshSaveCountsTheFirstRaceAndKeepsSensitivityAcrossStarts()
    {
        Game game = new Game();
        UserData.PlayCourseLog[1] = 1;
        game.Do("tap done", "tap race", "wait 1", "tap terrain", "wait 1", "tap course 2");
        // RunTo steers by the character position printed on the screen, and the circles come in
        // placement order, so these two runs reach the first two markers of course 2.
        List<(float x, float y)> circles = Game.Circles(game.Do("wait 4"));
        game.RunTo(circles[0].x, circles[0].y);
        game.RunTo(circles[1].x, circles[1].y);
        game.Do("tap close", "wait 2.1");
        Assert.Contains("text plays: 1\n", game.Do("tap record"));

        game.Do("tap close", "tap option", "slide x-sensitivity 1.7", "type name kaze");
        // Restart puts every static field back to its first value, so the slider can only show
        // 1.70 if it was read from the save folder; the second restart checks that it is still
        // there after a save-free start.
        game.Restart();
        Assert.Contains("slider x-sensitivity 1.70", game.Do("tap option"));
        game.Restart();
        Assert.Contains("slider x-sensitivity 1.70", game.Do("tap option"));
    }

    [Fact]
    public void NoTreeStandsWithinTwoCellsOfAPost()
    {
        Game game = new Game();
        UserData.PlayCourseLog[5] = 1;
        game.Do("tap race", "wait 1", "tap terrain", "wait 1", "tap course 5");
        TerrainData data = Terrain.activeTerrain.terrainData;
        int near = 0;
        foreach (TreeInstance tree in data.treeInstances)
        {
            foreach (Vector2 post in GameMgr.instance.sData.pos)
            {
                // Tree positions are fractions of the terrain, so scaling by the heightmap size
                // gives grid cells. A tree counts as near when it is under 2 cells from a post on
                // both axes, which is a square, not a circle.
                if (Mathf.Abs(tree.position.x * data.heightmapWidth - post.x) < 2 && Mathf.Abs(tree.position.z * data.heightmapHeight - post.y) < 2) near++;
            }
        }
        // Without a minimum count, a terrain with no trees would also give zero near trees.
        Assert.True(data.treeInstances.Length > 500);
        Assert.Equal(0, near);
    }

    [Fact]
    public void RewardedVideoShowsAndANewOneIsRequestedAfterItCloses()
    {
        Game game = new Game();
        Assert.Contains("ad: banner loaded\nad: video loaded\n", game.Restart());
        Assert.Contains("ad: video shown\nad: video loaded\n", game.Do("tap ad"));
    }
}
