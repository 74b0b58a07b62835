/*
 * Plays whole races and the race menu through the same text-command Game driver. It checks
 * unlocking, ranks, the countdown, posts, timing, saved records, ground-dependent speed, the map,
 * pausing, free run, tutorials and the camera. Most tests start from Course, which marks chosen
 * slots as played in the static UserData before any menu shows, then walks the menus to the wanted
 * course. Positions come from the screen text: Game.Circles gives the post circles, Game.Character
 * gives the character's x, z and heading, and RunTo takes the character to a point so posts can be
 * reached in a chosen order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Each entry of logged sets PlayCourseLog at that slot to 1 before the menu opens. Logging
    /// slot n-1 is what opens course n, as in Course(0, 2, 1).
    /// </summary>
    static Game Course(int terrain, int course, params int[] logged)
    {
        Game game = new Game();
        foreach (int slot in logged) UserData.PlayCourseLog[slot] = 1;
        game.Do("tap done", "tap race", "wait 1", "tap terrain " + terrain, "wait 1", "tap course " + course);
        return game;
    }

    /// <summary>
    /// Course n's image is taken from child n + 1 of the course list. When no raceUI is found the
    /// result is null.
    /// </summary>
    static Image Item(int n)
    {
        return Object.FindObjectOfType(typeof(raceUI)) is raceUI ui ? ui.CourceParent.transform.GetChild(n + 1).GetComponent<Image>() : null;
    }

    [Fact]
    public void CoursePageListsTheOpenCoursesWithDistanceBestTimeAndRank()
    {
        Game game = new Game();
        // With nothing logged only the first course is open; its unplayed best shows as 00:00:00
        // and its rank as -.
        string screen = game.Do("tap race", "wait 1", "tap terrain", "wait 1");
        Assert.Equal(1, screen.Split("button course").Length - 1);
        Assert.Contains("text name: れんしゅう1\ntext distance: 13\ntext best: 00:00:00\ntext rank: -", screen);
    }

    [Fact]
    public void UnlocksRanksAndColoursFollowTheSavedRecords()
    {
        Game game = new Game();
        string screen = game.Do("tap race", "wait 1");
        Assert.Equal(1, screen.Split("button terrain").Length - 1);
        // Logging slot 2 opens a second terrain. That slot is then cleared, and logging slot 0
        // instead opens the first terrain's second course.
        UserData.PlayCourseLog[2] = 1;
        screen = game.Do("tap back", "tap race", "wait 1");
        Assert.Equal(2, screen.Split("button terrain").Length - 1);
        UserData.PlayCourseLog[2] = 0;
        UserData.PlayCourseLog[0] = 1;
        Assert.Equal(2, game.Do("tap terrain", "wait 1").Split("button course").Length - 1);

        // Each time, as a share of the course's length, lies between two rank thresholds.
        UserData.PlayCourseLog[5] = 1;
        // The length comes from the posts of course 4, the fifth course, whose best time is kept
        // in StageBestTime[4].
        float length = UserData.calcDistance(Master.ist.CourseData[0].CorsePostLis[4].postPos);
        // Each factor times the length becomes the stored best. Read in order, the ranks are -, F,
        // E, D, C, B, A, S, X: a best of 0 has no rank, 1.5 lengths gives F, 0.4 gives X, and a
        // smaller factor gives a better letter.
        float[] times = { 0, 1.5f, 1.2f, 0.8f, 0.6f, 0.55f, 0.5f, 0.46f, 0.4f };
        string letters = "-FEDCBASX";
        List<string> ranks = new List<string>();
        for (int i = 0; i < times.Length; i++)
        {
            UserData.StageBestTime[4] = times[i] * length;
            // Leaving and reopening the terrain page rebuilds the course list, so the new best
            // time is ranked.
            screen = game.Do("tap back", "wait 1", "tap terrain", "wait 1");
            ranks.Add(screen.Split("text name: コース5")[1].Split("text rank: ")[1].Substring(0, 1));
        }
        Assert.Equal(letters, string.Concat(ranks));
        // With slots 0 and 5 logged, the first terrain lists seven courses.
        Assert.Equal(7, screen.Split("button course").Length - 1);
        // Item colours differ by course: item 2 stays plain white, while items 3 and 6 get tints
        // with alpha 0.8.
        Assert.Equal(Color.white, Item(2).color);
        Assert.Equal(new Color(0.8f, 0.5f, 0.2f, 0.8f), Item(3).color);
        Assert.Equal(new Color(0.3f, 0.5f, 0.9f, 0.8f), Item(6).color);
    }

    [Fact]
    public void RaceRunsThroughThePostsToTheSavedRecord()
    {
        Game game = Course(0, 2, 1);
        float before = UserData._RunDistance, total = UserData._RuntotalDistance;
        string screen = game.Do();
        List<(float x, float y)> circles = Game.Circles(screen);
        // Before the countdown the screen already shows the start triangle and both posts, and the
        // terrain, stones, detail layers and trees are loaded.
        Assert.Contains("marker triangle (236.0, 72.0)", screen);
        Assert.Equal(new[] { (248f, 92f), (232f, 100f) }, circles);
        TerrainData data = Terrain.activeTerrain.terrainData;
        Assert.Equal(256, data.size.x);
        // The ground at (20, 242) is more than 5 units above the ground at (40, 200); the speed
        // test uses these same two points.
        Assert.True(Terrain.activeTerrain.SampleHeight(new Vector3(20, 0, 242)) > Terrain.activeTerrain.SampleHeight(new Vector3(40, 0, 200)) + 5);
        Assert.Equal(3, Stubs.Engine.roots.Count(g => g.name == "stone01(Clone)"));
        Assert.Equal((1f, 1f), (data.alphamaps[126, 3, 3], data.alphamaps[100, 3, 0]));
        Assert.Equal(5, data.detailLayers.Count);
        Assert.True(data.treeInstances.Length > 500);
        // The countdown shows 3 at 1.1 s, 1 at 3.1 s and Go! at 4.1 s, and the distance slider
        // starts at 0.
        Assert.Contains("text CountText: 3", game.Do("wait 1.1"));
        Assert.Contains("text CountText: 1", game.Do("wait 2"));
        screen = game.Do("wait 1");
        Assert.Contains("text CountText: Go!", screen);
        Assert.Contains("slider distance 0.00", screen);

        string run = game.RunTo(circles[0].x, circles[0].y);
        Assert.Contains("text messageText: チェックポイント1に / とうたつ!\n", run);
        // The first of the two posts brings a message and moves the slider to 0.57. Reaching the
        // last post ends the race with no checkpoint message.
        Assert.Contains("slider distance 0.57", game.Do());
        run = game.RunTo(circles[1].x, circles[1].y);
        Assert.DoesNotContain("チェックポイント2", run);
        screen = game.Do();
        // The finish screen shows the run time as mm:ss:ff, and with no earlier best the best
        // equals it.
        string time = screen.Split("text time: ")[1].Substring(0, 8);
        Assert.Contains("text best: " + time, screen);
        Assert.Contains("pleasuring True", screen);
        Assert.DoesNotContain("button pause", game.Do("tap close", "wait 2.1"));

        // A new Game over the same directory reloads the records. Slot 2 is marked played, the
        // best converts back to the same text, run distance grows by 20.60 and total distance by
        // 35 to 45.
        new Game(game.Dir);
        Assert.Equal(1, UserData.PlayCourseLog[2]);
        Assert.Equal(time, System.TimeSpan.FromSeconds(UserData.StageBestTime[2]).ToString(@"mm\:ss\:ff"));
        Assert.Equal(before + 20.60f, UserData._RunDistance, 0.01f);
        Assert.InRange(UserData._RuntotalDistance - total, 35, 45);
    }

    [Fact]
    public void BestTimeIsKeptWhenTheRunIsSlower()
    {
        Game game = Course(0, 2, 1);
        // A stored best of 1 second, shown as 00:01:00, beats any real run, so it stays unchanged.
        UserData.StageBestTime[2] = 1;
        List<(float x, float y)> circles = Game.Circles(game.Do("wait 4"));
        game.RunTo(circles[0].x, circles[0].y);
        game.RunTo(circles[1].x, circles[1].y);
        Assert.Contains("text best: 00:01:00", game.Do());
        Assert.Equal(1, UserData.StageBestTime[2]);
    }

    [Fact]
    public void PostsCountOnlyInOrderAndDecoysDoNothing()
    {
        // Course 6, opened by logging slot 5, has four posts among 44 decoys whose ObjectInfo id
        // is -1.
        Game game = Course(0, 6, 5);
        List<(float x, float y)> circles = Game.Circles(game.Do("wait 4"));
        Assert.Equal(4, circles.Count);
        Assert.Equal(44, GameMgr.instance.postObj.Count(o => o.GetComponent<ObjectInfo>()?.id == -1));
        // Reaching the second post first, or a decoy, brings no message and leaves the distance at
        // 0; after that the first post still counts.
        string run = game.RunTo(circles[1].x, circles[1].y);
        Vector3 decoy = GameMgr.instance.postObj.First(o => o.GetComponent<ObjectInfo>()?.id == -1).transform.position;
        run += game.RunTo(decoy.x, decoy.z);
        Assert.DoesNotContain("チェックポイント", run);
        Assert.Contains("slider distance 0.00", game.Do());
        Assert.Contains("チェックポイント1に", game.RunTo(circles[0].x, circles[0].y));
    }

    [Fact]
    public void SpeedFollowsTheGroundUnderAndAheadOfTheCharacter()
    {
        Course(0, 2, 1);
        Transform player = GameMgr.instance.Player.transform;
        // This helper places the player at (x, y, z), with y defaulting to 1000, and asks
        // calcMoveSpeed for the speed from a base of 0.15 toward the point ahead, which defaults
        // to (40, 200).
        float Speed(float x, float z, float y = 1000, float aheadX = 40, float aheadZ = 200)
        {
            player.position = new Vector3(x, y, z);
            return GameMgr.instance.calcMoveSpeed(0.15f, new Vector3(aheadX, 0, aheadZ), player.position);
        }
        // Flat ground keeps 0.15. (10, 252) gives 0.225, which is 1.5 times the base; (2, 244) and
        // (8, 234) give 0.1, two thirds; standing at height 0 and facing the higher (20, 242)
        // gives 0.075, half.
        Assert.Equal(0.15f, Speed(40, 200), 4);
        Assert.Equal(0.225f, Speed(10, 252), 4);
        Assert.Equal(0.1f, Speed(2, 244), 4);
        Assert.Equal(0.1f, Speed(8, 234), 4);
        Assert.Equal(0.075f, Speed(40, 200, 0, 20, 242), 4);
    }

    [Fact]
    public void MapShowsThePlayerOnHardCoursesOnlyAfterStandingStill()
    {
        // Course 3 opens with slot 2 logged, and at the start the player icon sits at (28, 200).
        Game game = Course(0, 3, 2);
        string screen = game.Do("wait 4");
        Assert.Contains("icon (28.0, 200.0)", screen);
        // While the character moves, the icon is parked at (-300, -300) and the map does not turn
        // to the heading.
        screen = game.Do("tilt 0.3 0.3", "wait 3.5");
        Assert.Contains("icon (-300.0, -300.0)", screen);
        (float x, float z, float heading) = Game.Character(screen);
        Assert.DoesNotContain("map rotation " + heading, screen);
        // After standing still, the icon returns at the position rounded down to even numbers, so
        // x 37.6 gives 36, and the map turns to the current heading.
        string still = game.Do("tilt 0 0", "wait 4.5");
        Assert.Contains("text messageText: げんざいちを / かくにんした!", still);
        Assert.Contains(string.Format("icon ({0:F1}, {1:F1})", (int)(x / 2) * 2, (int)(z / 2) * 2), still);
        Assert.Contains("map rotation " + Game.Character(still).heading, still);
    }

    [Fact]
    public void PauseResumesOrEndsTheRaceWithNothingRecorded()
    {
        Game game = Course(0, 2, 1);
        game.Do("wait 4", "tilt 0 0.3", "wait 1");
        string paused = game.Do("tap pause");
        Assert.Contains("text title: つづけますか？\ntext yes: つづける\nbutton yes\ntext no: やめる\nbutton no", paused);
        // The timer text stays frozen while the dialog is open and moves on again after yes.
        string timer = paused.Split("text timer: ")[1].Substring(0, 8);
        Assert.Contains("text timer: " + timer, game.Do("wait 1"));
        Assert.DoesNotContain("text timer: " + timer, game.Do("tap yes", "wait 0.5"));
        game.Do("tap pause");
        // Answering no returns to the menu after the fade, and neither a played flag nor a best
        // time is written for course 2.
        string menu = game.Do("tap no", "wait 2.1");
        Assert.Contains("button race", menu);
        Assert.DoesNotContain("button pause", menu);
        Assert.Equal(0, UserData.PlayCourseLog[2]);
        Assert.Equal(0, UserData.StageBestTime[2]);
    }

    [Fact]
    public void FreeRunStartsAtTheCornerWithNoPostsAndMovesByTouch()
    {
        Game game = new Game();
        string screen = game.Do("tap done", "tap freerun", "wait 1", "tap terrain", "wait 4");
        // Free run starts at x 0, z 0 with no post markers and no distance slider.
        Assert.Matches("player \\(0.0, \\S+, 0.0\\)", screen);
        Assert.DoesNotContain("marker", screen);
        Assert.DoesNotContain("slider distance", screen);
        // A touch at (360, 400) moves the character into positive x and z, and a touch at (700,
        // 400) turns it by more than 10 degrees.
        screen = game.Do("touch 360 400", "wait 1");
        (float x, float z, float heading) = Game.Character(screen);
        Assert.True(x > 3 && z > 3);
        Assert.True(Game.Character(game.Do("touch 700 400", "wait 0.5")).heading > heading + 10);
        // After two left taps and a forward tilt, the character is held at the edge: both
        // coordinates stay at least 0 and one is below 1. A further second changes neither the
        // position nor the total distance, and the character stands at the sampled terrain height.
        screen = game.Do("release", "tap left", "tap left", "tilt 0 0.5", "wait 3");
        (x, z, heading) = Game.Character(screen);
        Assert.True(x >= 0 && z >= 0 && System.Math.Min(x, z) < 1);
        float total = UserData._RuntotalDistance;
        Assert.Equal((x, z, heading), Game.Character(game.Do("wait 1")));
        Assert.Equal(total, UserData._RuntotalDistance);
        Vector3 at = GameMgr.instance.Player.transform.position;
        Assert.Equal(Terrain.activeTerrain.SampleHeight(at), at.y);
        game.Do("tilt 0 0", "tap pause");
        screen = game.Do("tap no", "wait 2.1");
        Assert.Contains("button terrain", screen);
        Assert.DoesNotContain("button pause", screen);
    }

    [Fact]
    public void FirstTutorialHoldsTheCharacterUntilItsStepsAllowMoving()
    {
        // Course 0 needs no logged slot. Its tutorial panel is the last post object, at x 2.4, z
        // 5, with texture Chut0.
        Game game = Course(0, 0);
        Transform panel = GameMgr.instance.postObj.Last().transform;
        Assert.Equal(new Vector3(2.4f, panel.position.y, 5), panel.position);
        Assert.Equal("Chut0", panel.GetChild(0).GetComponent<MeshRenderer>().material.mainTexture.name);
        // After 4.2 s the tutorial is up and a forward tilt does not move the character; only
        // after the third next tap does the same tilt move it.
        string screen = game.Do("wait 4.2");
        Assert.Contains("button set", screen);
        Assert.Contains("text explain: まずはそうさをおぼえよう！\nbutton next", screen);
        var start = Game.Character(screen);
        Assert.Equal(start, Game.Character(game.Do("tilt 0 0.5", "wait 1")));
        Assert.Contains("text explain: スマホを左右にかたむけるか画面はしをタップ！", game.Do("tilt 0 0", "tap next", "wait 0.1"));
        Assert.Contains("text explain: 左右をみわたせたかな？", game.Do("tap next", "wait 0.1"));
        Assert.Contains("text explain: スマホを前にかたむけてすすもう！", game.Do("tap next", "wait 0.1"));
        Assert.NotEqual(start, Game.Character(game.Do("tilt 0 0.5", "wait 1")));
    }

    [Fact]
    public void SecondAndFourthCoursesShowTheirTutorialAndSign()
    {
        // Course 1 has the Chut1 panel and its own explanation. Course 3 places its sign at x
        // 32.4, z 207, with y scaled to 0 for the comparison.
        Game game = Course(0, 1, 0);
        Assert.Equal("Chut1", GameMgr.instance.postObj.Last().transform.GetChild(0).GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.Contains("text explain: つぎはゲームのせつめいだ", game.Do("wait 4.2"));
        Assert.Contains("text explain: オリエンテーリングは地図とコンパスをつかうスポーツだ", game.Do("tap next", "wait 0.1"));
        game = Course(0, 3, 2);
        Assert.Equal(new Vector3(32.4f, 0, 207), Vector3.Scale(GameMgr.instance.postObj.Last().transform.position, new Vector3(1, 0, 1)));
        Assert.Contains("text explain: ここからがほんばん！", game.Do("wait 4.2"));
    }

    [Fact]
    public void CameraFollowsBehindInPlayAndInFrontBetweenGamesAndTheButtonsTurn()
    {
        Game game = new Game();
        Transform cam = PlayerBackCam.instance.transform, player = GameMgr.instance.Player.transform;
        // In the menu the camera closes in on a point 2 units in front of the player, so the
        // character is seen from the front.
        Vector3 front = player.position + player.forward * 2, was = cam.position;
        string menu = game.Do("wait 2.5");
        Assert.Contains("state smile2@sd_generic", menu);
        Assert.True((cam.position - front).magnitude < (was - front).magnitude);

        game = Course(0, 2, 1);
        game.Do("wait 4");
        cam = PlayerBackCam.instance.transform;
        player = GameMgr.instance.Player.transform;
        // In a race the camera instead closes in on a point 2 units behind the player.
        Vector3 behind = player.position - player.forward * 2;
        was = cam.position;
        float heading = Game.Character(game.Do("wait 1")).heading;
        Assert.True((cam.position - behind).magnitude < (was - behind).magnitude);
        // Tapping right turns the heading by 90 degrees, wrapping at 360, and tapping left turns
        // it back; each result must hold within 0.5.
        Assert.Equal((heading + 90) % 360, Game.Character(game.Do("tap right")).heading, 0.5f);
        Assert.Equal(heading, Game.Character(game.Do("tap left")).heading, 0.5f);
        // The camera tap sets PlayerBackCam's upmode to 1.4.
        game.Do("tap camera");
        Assert.Equal(1.4f, PlayerBackCam.instance.upmode);
    }
}
