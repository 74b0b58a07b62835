/*
 * Drives whole game sessions through text commands. Each test builds a new Game, feeds it taps,
 * slides, tilts and waits through Do, and checks the screen text Do returns, along with the static
 * UserData, the QualitySettings level and the files written under game.Dir. UserData and
 * singletons such as GameMgr.instance are static, so a test sets the fields it relies on after
 * building its Game and before the command whose screen must reflect them. Restart and new
 * Game(dir) begin the game again, which shows that saved values come back from storage rather than
 * from memory.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void OptionSlidersSetTheSensitivityTheMovementUsesAndTheNameIsSaved()
    {
        Game game = new Game();
        // This is set after the Game is built and before the option page opens, so the slider
        // shows 1.50; the y slider still shows its starting 1.00.
        UserData.sensor_x_sensibility = 1.5f;
        Assert.Contains("slider x-sensitivity 1.50\nslider y-sensitivity 1.00", game.Do("tap done", "tap option"));
        game.Do("slide x-sensitivity 0.5", "slide y-sensitivity 0.2", "type name kaze");
        Assert.Equal(0.5f, UserData.sensor_x_sensibility);
        Assert.Equal(0.2f, UserData.sensor_y_sensibility);
        Assert.Contains("UserName:0\tkaze", File.ReadAllText(Path.Combine(game.Dir, "prefs.txt")));

        // The free run that follows checks the new sensitivity. A forward tilt of 0.3 held for one
        // second must carry the character 0.5 to 1.5 units, measured on x and z only so that
        // height changes don't count.
        game.Do("tap close", "tap freerun", "wait 1", "tap terrain", "wait 4");
        var start = Game.Character(game.Do());
        var end = Game.Character(game.Do("tilt 0 0.3", "wait 1"));
        Assert.InRange(new Vector2(end.x - start.x, end.z - start.z).magnitude, 0.5f, 1.5f);
    }

    [Fact]
    public void QualitySwitchesIsSavedAndAppliedByTheNextStart()
    {
        Game game = new Game();
        // The game opens at High, which is QualitySettings level 1, and one tap on quality
        // switches it to Low, level 0.
        Assert.Contains("text Text: nowQuality:High", game.Do("tap option"));
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Contains("text Text: nowQuality:Low", game.Do("tap quality"));
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        // Forcing level 1 just before the restart proves that the level after the restart comes
        // from the saved choice and not from the current level.
        QualitySettings.SetQualityLevel(1);
        game.Restart();
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.Contains("text Text: nowQuality:Low", game.Do("tap option"));
        Assert.Contains("text Text: nowQuality:High", game.Do("tap quality"));
    }

    [Fact]
    public void CalibrationStoresTheRestingTiltAndOpensFromTheOptions()
    {
        Game game = new Game();
        // The calibration page is the first screen, so its set and done buttons show before any
        // tap.
        Assert.Contains("button set\nbutton done", game.Do());
        // Only the second tilt value, 0.4, is checked as the stored resting inclination.
        game.Do("tilt 0.1 0.4", "tap set");
        Assert.Equal(0.4f, UserData.sensor_y_Default_inclination);
        // Half of the 23.6 degree turn is about 11.8 degrees, so the rotation's z is sin 11.8° ≈
        // 0.2043 and w is cos 11.8° ≈ 0.9789.
        Quaternion picture = SingletonMonoBehaviour<SetJairo>.Instance.smpImage.GetComponent<RectTransform>().rotation;
        // A tilt of 0.4 is a turn of asin(0.4), 23.6 degrees, about z.
        Assert.Equal(0.2043f, picture.z, 0.001f);
        Assert.Equal(0.9789f, picture.w, 0.001f);
        Assert.DoesNotContain("button set", game.Do("tap done"));
        Assert.Contains("button set", game.Do("tap option", "tap calibrate"));
    }

    [Fact]
    public void RecordsShowNamePlaysDistancesAndClearedCourses()
    {
        Game game = new Game();
        UserData.UserName = "kaze";
        UserData._PlayTimes = 3;
        UserData._RunDistance = 12.34f;
        UserData._RuntotalDistance = 56.78f;
        // Three nonzero slots out of 13 courses give cleared: 3/13. Distances show one decimal, so
        // 12.34 reads 12.3 and 56.78 reads 56.8.
        UserData.PlayCourseLog[0] = 1;
        UserData.PlayCourseLog[11] = 2;
        UserData.PlayCourseLog[22] = 1;
        string screen = game.Do("tap record");
        Assert.Contains("text user: kaze\ntext plays: 3\ntext run-distance: 12.3\ntext total-distance: 56.8\ntext cleared: 3/13\nbutton close", screen);
        Assert.Contains("button race", game.Do("tap close"));
    }

    [Fact]
    public void PagesSlideInAndOutWhileTheOverlayBlocks()
    {
        Game game = new Game();
        // The race page controller is found among all scene objects before any tap, so its page
        // transforms can be watched while they move.
        raceUI race = Stubs.Engine.AllObjects().Select(g => g.GetComponent<raceUI>()).First(r => r != null);
        Transform terrains = race.terrainParent.transform, courses = race.CourceParent.transform;
        game.Do("tap done", "tap race");
        // Right after the tap the terrain page is still far to the left, and a tap during the
        // slide is refused with a blocked message; after 0.5 s the page rests at x 0.
        Assert.InRange(terrains.localPosition.x, -936, -800);
        Assert.Contains("blocked: terrain", game.Do("tap terrain"));
        game.Do("wait 0.5");
        Assert.Equal(0, terrains.localPosition.x);
        // A forward step moves the pages in opposite directions. A quarter second in, the course
        // page is arriving from the left and the terrain page is leaving to the right; at the end
        // the terrain page is deactivated.
        game.Do("tap terrain", "wait 0.25");
        Assert.InRange(courses.localPosition.x, -600, -300);
        Assert.InRange(terrains.localPosition.x, 300, 600);
        game.Do("wait 0.3");
        Assert.Equal(0, courses.localPosition.x);
        Assert.False(terrains.gameObject.activeSelf);
        // Going back passes the same positions in reverse and ends with terrain buttons showing
        // and no course buttons.
        game.Do("tap back", "wait 0.25");
        Assert.InRange(terrains.localPosition.x, 300, 600);
        Assert.InRange(courses.localPosition.x, -600, -300);
        string screen = game.Do("wait 0.3");
        Assert.Contains("button terrain", screen);
        Assert.DoesNotContain("button course", screen);
        Assert.Contains("button race", game.Do("tap back"));

        // Picking a course closes the whole race menu: the page stack is emptied and the race
        // object is deactivated.
        game.Do("tap race", "wait 1", "tap terrain", "wait 1", "tap course");
        Assert.Empty(race.back.PageStack);
        Assert.False(race.gameObject.activeSelf);
    }

    [Fact]
    public void BannerHidesAndShows()
    {
        Game game = new Game();
        Assert.Contains("ad: banner loaded", game.Restart());
        Assert.Contains("ad: banner hidden", game.Do("tap option", "tap banner-hide"));
        Assert.Contains("ad: banner shown", game.Do("tap banner-show"));
    }

    [Fact]
    public void ResultSharesItsSentenceWithAScreenshotAndTheMenuTakesOne()
    {
        Game game = new Game();
        // The menu's screenshot button writes screenShot.png into game.Dir. The file is deleted so
        // that the later check proves the result screen writes it again.
        game.Do("tap done", "tap screenshot");
        Assert.True(File.Exists(Path.Combine(game.Dir, "screenShot.png")));
        File.Delete(Path.Combine(game.Dir, "screenShot.png"));

        // Logging slot 1 opens course 2, and reaching its two circled posts in order finishes the
        // race.
        UserData.PlayCourseLog[1] = 1;
        game.Do("tap race", "wait 1", "tap terrain", "wait 1", "tap course 2");
        List<(float x, float y)> circles = Game.Circles(game.Do("wait 4"));
        game.RunTo(circles[0].x, circles[0].y);
        game.RunTo(circles[1].x, circles[1].y);
        // The time is the eight characters after "text time: ", in mm:ss:ff form, and the shared
        // sentence must contain it followed by the screenshot path.
        string time = game.Do().Split("text time: ")[1].Substring(0, 8);
        string shared = game.Do("tap tweet", "wait 0.1");
        string image = Path.Combine(game.Dir, "screenShot.png");
        Assert.Contains("share: はじまりの丘のれんしゅう3を" + time + "でクリアした！！！ #ユニティちゃんとオリエンテーリング " + image, shared);
        Assert.True(File.Exists(image));
    }

    [Fact]
    public void FadesTweenTheImageAndHideIt()
    {
        Game game = new Game();
        Image image = GameMgr.instance.Fade.GetComponent<Image>();
        // Answering no on the pause dialog starts a two-second fade. After one second the image is
        // enabled with alpha near 0.5, and after two seconds it is disabled.
        game.Do("tap done", "tap freerun", "wait 1", "tap terrain", "wait 4", "tap pause", "tap no");
        Assert.True(image.enabled);
        game.Do("wait 1");
        Assert.InRange(image.color.a, 0.4f, 0.6f);
        game.Do("wait 1");
        Assert.False(image.enabled);

        // FadeIn(1) ends fully opaque and leaves the image enabled.
        GameMgr.instance.Fade.FadeIn(1);
        game.Do("wait 1.1");
        Assert.Equal(1, image.color.a);
        Assert.True(image.enabled);

        // FadeInOut(3) reaches alpha 1 by 1.1 s and is back at 0 by 2.6 s with the image still
        // enabled; the image is disabled only by 3.1 s.
        GameMgr.instance.Fade.FadeInOut(3);
        game.Do("wait 1.1");
        Assert.Equal(1, image.color.a);
        game.Do("wait 1.5");
        Assert.Equal(0, image.color.a);
        Assert.True(image.enabled);
        game.Do("wait 0.5");
        Assert.False(image.enabled);
    }

    [Fact]
    public void LoadingTextShakesEachGlyphAsOnePiece()
    {
        Game game = new Game();
        GameMgr.instance.LoadingWindow.SetActive(true);
        Text text = GameMgr.instance.LoadingWindow.transform.GetChild(0).GetComponent<Text>();
        int redraws = 0;
        List<UIVertex> last = text.vertices;
        // Thirty waits of 0.04 s cover 1.2 s. A redraw is counted when vertices refers to a
        // different list than on the frame before, and 14 to 16 redraws means about one every
        // other frame.
        for (int frame = 0; frame < 30; frame++)
        {
            game.Do("wait 0.04");
            if (text.vertices != last) redraws++;
            last = text.vertices;
        }
        Assert.InRange(redraws, 14, 16);
        Assert.Equal(text.text.Length * 6, last.Count);
        // Each glyph has six vertices, two triangles over a 10 by 10 square, listed as x,y pairs:
        // (0,0), (0,10), (10,10), (10,10), (10,0), (0,0).
        float[] corners = { 0, 0, 0, 10, 10, 10, 10, 10, 10, 0, 0, 0 };
        for (int i = 0; i < last.Count; i += 6)
        {
            // Glyph n sits at x = 10n, for example glyph 2 at x 20 for i = 12. All six of its
            // vertices share one offset of length 1.5, so the glyph shakes as one piece.
            Vector3 offset = last[i].position - new Vector3(i / 6 * 10, 0, 0);
            Assert.Equal(1.5f, offset.magnitude, 3);
            for (int j = 0; j < 6; j++)
            {
                Assert.Equal(new Vector3(i / 6 * 10 + corners[j * 2], corners[j * 2 + 1], 0) + offset, last[i + j].position);
            }
        }
    }

    [Fact]
    public void DxfSampleGivesExtentsPolylineAndPoint()
    {
        // The Game is built only so that GameMgr.instance exists to host the Readdxf component.
        new Game();
        Readdxf dxf = GameMgr.instance.gameObject.AddComponent<Readdxf>();
        dxf.setData(0);
        Assert.Equal((0f, 0f, 256f, 256f, 256, 256), (dxf.min_w, dxf.min_h, dxf.max_w, dxf.max_h, dxf.width, dxf.height));
        Assert.Equal(new[] { new Vector3(10, 20, 0), new Vector3(30, 40, 0) }, dxf.polyVector[0]);
        Assert.Equal(new[] { new Vector3(5, 6, 0) }, dxf.pointVector);
    }
}
