/*
 * Tests the HUD that the city's UI scripts drive: speed and distance labels, the level from saved
 * progress, the level-up flash and fade, resuming after Engine.Clear, pause, the idle menu and
 * panel motion. The helpers read the UI by child index, in the order Scenes builds it.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTest : SceneTest
{
    static string Label(int panel, int index) => Ui(panel).GetChild(index).GetComponent<Text>().text;
    static int Target(Transform panel) => panel.GetComponent<MoveableUIComponentScript>().targetCondition;
    static float TextAlpha => GameObject.Find("LevelUpImage").GetComponent<TextMesh>().color.a;
    static float ImageAlpha => GameObject.Find("LevelUpImage").GetComponent<Image>().color.a;

    /// <summary>
    /// Moves the ball and runs one frame so the scripts see the new position.
    /// </summary>
    static void MoveBallTo(float z)
    {
        Ball.transform.position = new Vector3(0, 0, z);
        Engine.Frame();
    }

    [Fact]
    public void ShowsSpeedAndDistanceCarryingKmAndBridgingTheWrap()
    {
        Scenes.City();
        // Going from 9950 to 30 reads as 80 m, which fits a wrap at 10000: 50 + 30.
        Ball.transform.position = new Vector3(0, 0, 9950);
        Engine.Frame();
        Body.velocity = new Vector3(0, 0, 10);
        MoveBallTo(30);
        Assert.Equal("35Km/h", Label(0, 2));
        Assert.Equal("80m", Label(0, 0));
        // 920 m more makes 1000, carried to 1 Km with m back at 0.
        MoveBallTo(950);
        Assert.Equal("1Km", Label(0, 1));
        Assert.Equal("0m", Label(0, 0));
    }

    [Fact]
    public void ShowsTheLevelFromSavedProgress()
    {
        // Saved before the build, so the first frame already reads 1200 m.
        PlayerPrefs.SetFloat("m", 1200);
        Scenes.City();
        Engine.Frame();
        Assert.Equal("Current Level: Lv.3", Label(1, 3));
        string[] need = Label(1, 4).Split(' ');
        Assert.Equal(400, float.Parse(need[1]), 0.01);
        Assert.Equal("more meters to next level", string.Join(" ", need[2..]));
        Assert.Equal(1350, Ui(6).GetComponent<Image>().rectTransform.anchoredPosition.x, 0.1);
    }

    [Fact]
    public void LevelUpFlashesAndStartsTheTextEffectButNotOnLoad()
    {
        Scenes.City();
        Engine.Frame();
        // Crossing 250 m flashes the image at alpha 0.6 on that frame. The text then fades in from
        // near 0 and reaches about half after 1 s.
        MoveBallTo(250);
        Assert.Equal(0.6f, ImageAlpha);
        Engine.Frame();
        Assert.InRange(TextAlpha, 0, 0.02);
        Play(1);
        Assert.InRange(TextAlpha, 0.4, 0.6);
        // By 4.1 s the effect has ended, so another second leaves the alpha unchanged.
        Play(3.1f);
        float stopped = TextAlpha;
        Play(1);
        Assert.Equal(stopped, TextAlpha);

        // A scene that loads already past a level shows no flash and fully opaque text.
        Engine.Clear();
        Scenes.City();
        Play(1);
        Assert.Equal(0, ImageAlpha);
        Assert.Equal(1, TextAlpha);
    }

    [Fact]
    public void NewSceneResumesFromTheSavedDistance()
    {
        Scenes.City();
        Engine.Frame();
        MoveBallTo(321);
        Engine.Clear();
        Scenes.City();
        Engine.Frame();
        Assert.Equal("321m", Label(0, 0));
    }

    [Fact]
    public void PauseStopsBallClockAndMusicAndShowsThePauseMenu()
    {
        Scenes.City();
        Engine.Frame();
        AudioSource music = GameObject.Find("Music").GetComponent<AudioSource>();
        // The audio stub keeps running at time scale 0, so frozen music shows the script paused
        // the source.
        music.time = 10;
        Engine.Hold(KeyCode.D, true);
        Play(1);
        float heard = music.time;
        Vector3 at = Ball.transform.position;
        GameObject.Find("UI").GetComponent<UIScript>().InPause();
        Play(1);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(at, Ball.transform.position);
        Assert.Equal(heard, music.time);
        Assert.Equal(1, Target(Ui(1)));

        GameObject.Find("UI").GetComponent<UIScript>().OutPause();
        Play(1);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Ball.transform.position.z > at.z);
        Assert.True(music.time > heard);
        Assert.Equal(0, Target(Ui(1)));
    }

    [Fact]
    public void IdleMenuComesAfter3SecondsWithoutInput()
    {
        Scenes.City();
        // After 2.9 s the panels are still at their playing targets. By 3.1 s the values panel
        // hides and the menu text and icon aim at 1 and 2. A key press reverts them within one
        // frame.
        Play(2.9f);
        Assert.Equal(new[] { 1, 0, 1 }, new[] { Target(Ui(0)), Target(Ui(3).GetChild(0)), Target(Ui(3).GetChild(1)) });
        Play(0.2f);
        Assert.Equal(new[] { 0, 1, 2 }, new[] { Target(Ui(0)), Target(Ui(3).GetChild(0)), Target(Ui(3).GetChild(1)) });
        Engine.Hold(KeyCode.A, true);
        Engine.Frame();
        Assert.Equal(new[] { 1, 0, 1 }, new[] { Target(Ui(0)), Target(Ui(3).GetChild(0)), Target(Ui(3).GetChild(1)) });
    }

    [Fact]
    public void PanelsMoveAndFadeBySpeedAndTeleportSnaps()
    {
        Scenes.City();
        GameObject.Find("UI").transform.position = new Vector3(960, 540, 0);
        Engine.Frame();
        MoveableUIComponentScript values = Ui(0).GetComponent<MoveableUIComponentScript>();
        RectTransform panel = values.GetComponent<RectTransform>();
        Text m = Ui(0).GetChild(0).GetComponent<Text>();
        Vector3 from = values.condition[0], to = values.condition[1];
        values.speed = 7;
        Engine.Frame();
        // At speed 7 each frame moves y by 7 toward the target and alpha by 0.07.
        Assert.Equal(from.y + 7 * System.Math.Sign(to.y - from.y), panel.anchoredPosition.y);
        Assert.Equal(from.z + 0.07f, m.color.a, 4);
        Assert.False(values.checkFinish());
        Play(2);
        Assert.Equal(to.y, panel.anchoredPosition.y);
        Assert.True(values.checkFinish());
        Assert.Equal(to.z, m.color.a, 4);

        GameObject.Find("UI").GetComponent<UIScript>().InPause();
        // Teleport, with no frame run, snaps the panel to condition 0's y and alpha.
        values.Teleport();
        Assert.Equal(from.y, panel.anchoredPosition.y);
        Assert.Equal(from.z, m.color.a);
    }
}
