/*
 * Checks the two select screens: the level board's colours, pulse, indicators and tap handling,
 * the camera effect that leaves it, and the stage dial's zoom, circles, chocolates, turning, stage
 * loading and life gate. Progress is usually set on Title through PlayerManager and written with
 * SaveData before the select scene starts, so the scene picks it up as saved data. Several checks
 * wait a set time or a number of frames because the zooms, pulses and fades run over time.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SelectTests : Play
{
    static Color ColorOf(string level)
    {
        return GameObject.Find(level).transform.Find("BackCircle").GetComponent<Renderer>().material.color;
    }

    /// <summary>
    /// Compares r, g and b within 1e-4 each and ignores alpha, because the circles pulse and fade
    /// their alpha while keeping their hue.
    /// </summary>
    static bool SameRgb(Color a, MementoConstants.MEMENTO_COLORS b)
    {
        Color c = MementoConstants.GetMementoColor(b);
        return Math.Abs(a.r - c.r) < 1e-4 && Math.Abs(a.g - c.g) < 1e-4 && Math.Abs(a.b - c.b) < 1e-4;
    }

    /// <summary>
    /// A point 7.8 units from the centre at the given yaw. At 0 degrees that is (0, 0, 7.8), and at
    /// 30 degrees about (3.9, 0, 6.75).
    /// </summary>
    static Vector3 OnDial(float degrees) { return Quaternion.Euler(0, degrees, 0) * Vector3.forward * 7.8f; }

    /// <summary>
    /// eulerAngles.y lies in 0 to 360, so a dial turned slightly backwards reads near 360. A range
    /// of 0 to 0.5 therefore accepts only a dial at rest.
    /// </summary>
    static float Dial { get { return GameObject.Find("StageSelectManager").transform.eulerAngles.y; } }

    [Fact]
    public void LevelSelectColoursOpenLevelsPulsesCircleOneAndShowsLivesAndCookies()
    {
        Start("LevelSelect");
        Do("frames 2");
        // On a fresh save the bonus circle is orange, level 1 is red and levels 2 to 7 are closed
        // gray.
        Assert.True(SameRgb(ColorOf("LevelCircle0"), MementoConstants.MEMENTO_COLORS.ORANGE));
        Assert.True(SameRgb(ColorOf("LevelCircle1"), MementoConstants.MEMENTO_COLORS.RED));
        for (int i = 2; i < 8; i++) Assert.True(SameRgb(ColorOf("LevelCircle" + i), MementoConstants.MEMENTO_COLORS.GRAY4CLOSE));
        Assert.Equal("Choose a level", Text("LevelSelectText"));
        Assert.Equal("5", Text("PiggyIndicator", "Text"));
        Assert.Equal("0", Text("CookieIndicator", "Text"));
        Do("wait 0.5");
        // Half a second in, level 1's circle has faded below half alpha while closed level 2 stays
        // opaque.
        Assert.True(ColorOf("LevelCircle1").a < 0.5f);
        Assert.Equal(1f, ColorOf("LevelCircle2").a);
        Do("wait 0.6");
        Assert.False(GameObject.Find("Canvas").transform.Find("StartCurtain").gameObject.activeSelf);

        // Once ten cookies are saved and the board reloads, the bonus circle shows closed gray and
        // the indicator shows 10.
        Player.AddCookie(10);
        Player.SaveData();
        Start("LevelSelect");
        Do("frames 2");
        Assert.True(SameRgb(ColorOf("LevelCircle0"), MementoConstants.MEMENTO_COLORS.GRAY4CLOSE));
        Assert.Equal("10", Text("CookieIndicator", "Text"));
    }

    [Fact]
    public void TappingAnOpenLevelZoomsAndLoadsItsSceneAndLockedLevelsIgnoreTaps()
    {
        Start("Title");
        Player.LevelOpen(2);
        Player.SaveData();
        Start("LevelSelect");
        // Level point 3 is a locked level here: the tap loads nothing and the board stays at scale
        // 1.
        Do(Cmd("click", Scenes.LevelPoints[3]), "wait 1");
        Assert.Equal("LevelSelect", Host.Scene);
        Assert.Equal(1f, GameObject.Find("LevelSelectManager").transform.localScale.x);

        // A second tap in the same zoom, on where circle 1 has moved to, changes nothing.
        Do(Cmd("click", Scenes.LevelPoints[2]), "frames 4");
        Do(Cmd("click", At("LevelCircle1")), "frames 4");
        Assert.True(GameObject.Find("LevelSelectManager").transform.localScale.x > 1.2f);
        Assert.Contains("soundButton01", Sounds());
        // The tap on level 2 has already set the orange theme and written the level-select flag as
        // 0 before the scene changes.
        Assert.Equal(MementoConstants.MEMENTO_COLORS.ORANGE, Player.GetThemeColor());
        Assert.Equal(0, PlayerPrefs.GetInt("FIRSTLEVELSELECT_FLAG"));
        Do("wait 1");
        Assert.Equal("StageSelect", Host.Scene);
        Assert.Equal(2, Player.GetCurrentLevel());

        Start("LevelSelect");
        // Level point 0 loads the bonus level with the orange theme and marks it as the bonus
        // level.
        Do(Cmd("click", Scenes.LevelPoints[0]), "wait 1");
        Assert.Equal("BonusLevel", Host.Scene);
        Assert.Equal(MementoConstants.MEMENTO_COLORS.ORANGE, Player.GetThemeColor());
        Assert.True(Player.IsBonusLevel());
    }

    [Fact]
    public void CameraEffectPansAndZoomsTheCameraThenOpensStageSelect()
    {
        Start("LevelSelect");
        // After 15 frames the camera is partway to (6, 0, 10) with its size between the start and
        // the end. Twenty more frames load StageSelect.
        Camera.main.GetComponent<CameraEffect4LevelSelect>().StartEffect(new Vector3(6, 0, 10));
        Do("frames 15");
        Vector3 p = Camera.main.transform.position;
        Assert.InRange(p.x, 1f, 5.5f);
        Assert.InRange(p.z, 2f, 9f);
        Assert.InRange(Camera.main.orthographicSize, 2.1f, 19f);
        Do("frames 20");
        Assert.Equal("StageSelect", Host.Scene);
    }

    [Fact]
    public void StageDialZoomsInAndShowsOpenStagesChocolatesAndTheLevelTotal()
    {
        Start("Title");
        // Stage 0 records 3 chocolates and stage 1 records 1, each opening the next stage, so T, 1
        // and 2 are open.
        Player.SetCurrentStageNo(0);
        Player.ProcessChocoGain(3);
        Player.OpenNextStage();
        Player.SetCurrentStageNo(1);
        Player.ProcessChocoGain(1);
        Player.OpenNextStage();
        Player.SaveData();

        Start("StageSelect");
        // The dial starts shrunk and reaches full scale one second later.
        Assert.False(GameObject.Find("StageSelectManager").transform.localScale.x > 0.2f);
        Do("wait 1");
        Assert.Equal(1f, GameObject.Find("StageSelectManager").transform.localScale.x);
        Assert.NotNull(GameObject.Find("TargetZone"));
        // The level total is 3 + 1 = 4 chocolates.
        Assert.Equal("LV #1 Clear\n4/30", Text("LevelIndicator"));
        Assert.NotNull(GameObject.Find("BarDisplay1(Clone)"));
        string[] labels = { "T", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        for (int i = 0; i < labels.Length; i++)
        {
            Color c = Circle(labels[i]).GetComponent<Renderer>().material.color;
            Assert.True(SameRgb(c, i <= 2 ? MementoConstants.MEMENTO_COLORS.RED : MementoConstants.MEMENTO_COLORS.GRAY4CLOSE), labels[i]);
        }
        ChocoGain one = Circle("1").transform.Find("ChocoGain").GetComponent<ChocoGain>();
        ChocoGain tutorial = Circle("T").transform.Find("ChocoGain").GetComponent<ChocoGain>();
        Color brown = new Color(0.3764706f, 0.1764706f, 0.1137255f);
        // Chocolate parts fill from index 0. The tutorial's 3 make part 2 brown. Stage 1's single
        // chocolate makes part 0 brown and leaves part 1 with red channel 1 and alpha 0.
        Assert.Equal(brown.r, tutorial.chocoGainParts[2].GetComponent<Renderer>().material.color.r, 4);
        Assert.Equal(brown.r, one.chocoGainParts[0].GetComponent<Renderer>().material.color.r, 4);
        Assert.Equal(1f, one.chocoGainParts[1].GetComponent<Renderer>().material.color.r);
        Assert.Equal(0f, one.chocoGainParts[1].GetComponent<Renderer>().material.color.a);

        // Four seconds later the stage labels have begun to fade and the unearned chocolate part
        // has begun to show.
        Do("wait 4");
        Assert.True(Circle("1").transform.Find("StageText").GetComponent<TextMesh>().color.a < 1f);
        Assert.True(one.chocoGainParts[1].GetComponent<Renderer>().material.color.a > 0f);
    }

    [Fact]
    public void DialTurnsClampedSpringsBackAndReleasingAnOpenCircleOnTheTargetLoadsItsStage()
    {
        Start("StageSelect");
        Do("wait 1");
        Vector3 target = At("TargetZone");
        Vector3 one = At("StageSelectCircle(Clone)");
        // Stage 1 is closed on a fresh save. It follows the drag onto the target and grows to
        // scale 2, but releasing it loads nothing and the dial springs back to rest.
        Do(Cmd("down", Circle("1").transform.position), Cmd("drag", OnDial(30)), Cmd("drag", target));
        Assert.True(Vector3.Distance(Circle("1").transform.position, target) < 1f);
        Assert.Equal(2f, Circle("1").transform.localScale.x, 3);
        Do(Cmd("up", target), "wait 1");
        Assert.Equal("StageSelect", Host.Scene);
        Assert.InRange(Dial, 0f, 0.5f);

        Vector3 tutorial = Circle("T").transform.position;
        // Dragging the tutorial circle toward 10 degrees leaves the dial at rest, because it
        // cannot turn past that end.
        Do(Cmd("down", tutorial), Cmd("drag", OnDial(10)));
        Assert.InRange(Dial, 0f, 0.5f);
        Sounds();
        Do(Cmd("drag", target));
        // An open circle over the target grows to 2.5, not 2, and the turn plays the dial sound.
        Assert.Equal(2.5f, Circle("T").transform.localScale.x, 3);
        Assert.Contains("soundDialRotate", Sounds());
        Do(Cmd("up", target));
        Assert.Equal("Stage1_0", Host.Scene);
        Assert.Contains("soundStageSelect", Sounds());
        // Loading the tutorial stage sets stage 0 as current and writes the stage-select flag as
        // 0.
        Assert.Equal(0, Player.GetCurrentStageNo());
        Assert.Equal(0, PlayerPrefs.GetInt("FIRSTSTAGESELECT_FLAG"));
    }

    [Fact]
    public void TapOffTheDialZoomsOutToLevelSelectWhichZoomsBack()
    {
        Start("LevelSelect");
        Do(Cmd("click", Scenes.LevelPoints[1]), "wait 1", "wait 1");
        // A click at (0, -16) leaves the dial in place. The click at (0, 0) then starts the zoom
        // out.
        Do("click 0 -16", "wait 1");
        Assert.Equal("StageSelect", Host.Scene);
        Do("click 0 0", "frames 5");
        Assert.True(GameObject.Find("StageSelectManager").transform.localScale.x < 1f);
        // Up to 60 single frames are allowed for the scene change, so a failure ends the loop
        // instead of hanging the test.
        for (int i = 0; i < 60 && Host.Scene != "LevelSelect"; i++) Do("frames 1");
        Assert.Equal("LevelSelect", Host.Scene);
        // LevelSelect arrives zoomed in and settles at scale 1, centred at the origin, within a
        // second.
        Assert.True(GameObject.Find("LevelSelectManager").transform.localScale.x > 1.5f);
        Do("wait 1");
        Assert.Equal(1f, GameObject.Find("LevelSelectManager").transform.localScale.x);
        Assert.Equal(Vector3.zero, At("LevelSelectManager"));

        // Left by the camera zoom and come back: the board zooms out again and takes taps.
        Camera.main.GetComponent<CameraEffect4LevelSelect>().StartEffect(Vector3.zero);
        // The camera effect to the origin opens StageSelect, and the click at (0, 0) then leads
        // back to the board.
        Do("wait 1", "wait 1", "click 0 0");
        for (int i = 0; i < 60 && Host.Scene != "LevelSelect"; i++) Do("frames 1");
        ChooseLevelOne();
    }

    [Fact]
    public void WithoutLivesTheDialIsBlockedChargePaysTenCookiesAndLivesComeBackOverTime()
    {
        Start("Title");
        // All five lives are spent, so the dial shows the no-piggy text and curtain, and a release
        // on the target stays on StageSelect.
        for (int i = 0; i < 5; i++) Player.DecreasePiggyRemains();
        Player.SaveData();
        Start("StageSelect");
        Do("wait 1");
        Assert.Equal("No piggies left\nWait or charge with cookies", Text("StageSelectText"));
        Assert.Equal(MementoConstants.NOPIGGY_CURTAIN_ALPHA, Get<RawImage>("NoPiggyCurtain").fadeAlpha);
        Vector3 target = At("TargetZone");
        Do(Cmd("down", Circle("T").transform.position), Cmd("drag", target), Cmd("up", target), "frames 2");
        Assert.Equal("StageSelect", Host.Scene);

        Player.AddCookie(12);
        // A charge costs 10 cookies and refills to 5, so 12 cookies become 2.
        Do("press ChargePiggy");
        Assert.Equal(5, Player.GetPiggyRemains());
        Assert.Equal(2, Player.GetCookieCount());
        Assert.Equal("Turn the dial and let go on a stage", Text("StageSelectText"));

        for (int i = 0; i < 5; i++) Player.DecreasePiggyRemains();
        // With only 2 cookies the charge sends the player to LevelSelect and the lives stay at 0.
        Do("press ChargePiggy", "wait 1");
        Assert.Equal("LevelSelect", Host.Scene);
        Assert.Equal(0, Player.GetPiggyRemains());

        // A last-full time 650 seconds back brings back two lives on the next load, and the dial
        // is usable again.
        SaveWithLastFull(650);
        Start("StageSelect");
        Do("frames 2");
        Assert.Equal(2, Player.GetPiggyRemains());
        Assert.Equal("Turn the dial and let go on a stage", Text("StageSelectText"));
    }
}
