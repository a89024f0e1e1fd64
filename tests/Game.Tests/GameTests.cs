/*
 * Plays whole scenes through the Play helpers and checks what a player sees: the stage HUD and its
 * theme colours, how the bonus level scores and spends its three lives, the scattering of bonus
 * pickups, progress that has to survive a restart under another culture, and the screen texts read
 * from the data file. Each test starts a scene with Begin or Start, drives it with Do command
 * strings and Shoot pulls, then reads back UI texts, positions, PlayerManager values and the
 * sounds drained by Sounds. Each test instance gets its own PlayerPrefs path from Play's
 * constructor.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
    [Fact]
    public void HudShowsTimeStageMissionCountsLivesCookiesAndThemeColours()
    {
        // Begin has already clicked past the first tap and any tutorial pages, so every value
        // below is read from the HUD as it stands during play.
        Begin(1, 1);
        Assert.Equal("Stage  1-1", Text("StageIndicator"));
        Assert.Equal("1", Text("MissionIndicator", "Text"));
        Assert.Equal("1", Text("CounterUpdate", "Text"));
        Assert.Equal("0.0%", Text("SuccessRate"));
        Assert.Equal("0 / 0", Text("SuccessCounter"));
        Assert.Equal("5", Text("RemainIndicator", "Text"));
        Assert.Equal("0", Text("CookieIndicator", "Text"));
        // A range rather than one value, because Begin's waits have already run the stage clock
        // for part of a second before this read.
        int time = int.Parse(Text("TimeIndicator", "Text"));
        Assert.InRange(time, 48, 49);
        Do("wait 3");
        // Exactly three less after "wait 3": the indicator drops by one for each elapsed second.
        Assert.Equal(time - 3, int.Parse(Text("TimeIndicator", "Text")));
        // Level 1's theme colour is red, and the wall, the mission indicator and the
        // clear-condition circle all take it.
        Color red = MementoConstants.GetMementoColor(MementoConstants.MEMENTO_COLORS.RED);
        Assert.Equal(red, GameObject.Find("Wall").GetComponent<Renderer>().material.color);
        Assert.Equal(red, Get<Image>("MissionIndicator").color);
        Assert.Equal(red, GameObject.Find("UICanvas").transform.Find("ClearConditionCircle").GetComponent<RawImage>().color);

        // A shot into the absorber is a miss. It spends one life (5 to 4), and the rate switches
        // from "0.0%" to two decimals, "0.00%", once a try has been counted.
        Shoot(Scenes.PiggyStart, Scenes.AbsorberPoint, 2);
        Do("wait 2");
        Assert.Equal("4", Text("RemainIndicator", "Text"));
        Assert.Equal("0.00%", Text("SuccessRate"));
    }

    [Fact]
    public void BonusLevelScoresTheRingThePiggyRestsInUntilItsThreeLivesAreSpent()
    {
        // The bonus level is entered from LevelSelect by clicking level point 0. It has five
        // BonusMinpy pickups, three lives of its own and a time display fixed at "00".
        Start("LevelSelect");
        Do(Cmd("click", Scenes.LevelPoints[0]), "wait 1", "frames 2");
        Assert.Equal("BonusLevel", Host.Scene);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("BonusMinpy").Length);
        Assert.Equal(3, Player.GetPiggyRemains());
        Assert.Equal("Bonus Stage", Text("StageIndicator"));
        Assert.Equal("-", Text("MissionIndicator", "Text"));
        Assert.Equal("00", Text("TimeIndicator", "Text"));
        Assert.Equal("Bonus stage\nStop the piggy inside the rings", Text("UICanvas", "StageText2"));
        // The same first tap that Begin sends, at x 0, z 15 in Cmd's format.
        Do("click 0 15", "wait 0.5");
        // The scatter is random: the pickups are set in a column on the left, off every shot but one.
        GameObject[] pickups = GameObject.FindGameObjectsWithTag("BonusMinpy");
        // With i from 0 to 4 the pickups land at x -8 and z -12, -9, -6, -3 and 0, so only a shot
        // aimed at them can reach one.
        for (int i = 0; i < pickups.Length; i++) pickups[i].transform.position = new Vector3(-8, 1, -12 + 3 * i);

        // A 1.2 pull toward the exit gives three cookies and "Good!", and it spends one bonus life
        // (3 to 2).
        Shoot(Scenes.PiggyStart, Scenes.ExitPoint, 1.2f);
        Do("wait 8");
        Assert.Equal(3, Player.GetCookieCount());
        Assert.Equal(new[] { "Next", "Good!" }, new[] { Menu("Left"), Menu("Center") });
        Assert.Equal(2, Player.GetPiggyRemains());
        // "slide 0" picks the left end, "Next". The piggy returns to its start and all five Exit
        // rings are still there.
        Do("slide 0", "wait 1");
        Assert.Equal(Scenes.PiggyStart, At("Piggy"));
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Exit").Length);

        // Drains the sounds collected so far, so the next read holds only this shot's sounds.
        Sounds();
        Shoot(Scenes.PiggyStart, pickups[0].transform.position, 2f);
        Do("wait 0.5");
        Assert.Contains("soundBoundBar", Sounds());
        // A negative dot product with the start-to-pickup direction means that, after hitting the
        // pickup, the piggy is moving back the way it came.
        Assert.True(Vector3.Dot(GameObject.Find("Piggy").GetComponent<Rigidbody>().velocity, pickups[0].transform.position - Scenes.PiggyStart) < 0f);
        Do("wait 8");
        // A shot that rests in no ring shows "Fail" and leaves the cookie count at 3.
        Assert.Equal(new[] { "Next", "Fail" }, new[] { Menu("Left"), Menu("Center") });
        Assert.Equal(3, Player.GetCookieCount());
        Do("slide 0", "wait 1");
        // The third shot spends the last life, so the left end reads "End" and sliding to it
        // returns to LevelSelect.
        Shoot(Scenes.PiggyStart, Scenes.ExitPoint, 0.6f);
        Do("wait 8");
        Assert.Equal("End", Menu("Left"));
        Do("slide 0", "frames 2");
        Assert.Equal("LevelSelect", Host.Scene);
        // Confirms that, after the bonus level, the level board still takes a tap and opens the
        // stage dial.
        ChooseLevelOne();
    }

    [Fact]
    public void RelocatingBonusPickupsScattersFiveAnew()
    {
        Start("LevelSelect");
        Do(Cmd("click", Scenes.LevelPoints[0]), "wait 1");
        var before = new List<Vector3>();
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("BonusMinpy")) before.Add(g.transform.position);
        // Called directly rather than through play. After 1.2 seconds there are still five
        // pickups, the first is at a new place with x within -5 to 5, and the last has a drag of
        // 5.
        Get<BonusStageManager>("BonusStageManager").RelocateBonusMinpies();
        Do("wait 1.2");
        GameObject[] after = GameObject.FindGameObjectsWithTag("BonusMinpy");
        Assert.Equal(5, after.Length);
        Assert.DoesNotContain(after[0].transform.position, before);
        Assert.InRange(after[0].transform.position.x, -5f, 5f);
        Assert.Equal(5f, after[4].GetComponent<Rigidbody>().drag);
    }

    [Fact]
    public void ProgressCountersLivesSoundAndFirstVisitFlagsSurviveARestart()
    {
        Start("Title");
        // Opens level 3. At stage 4 of the current level it records 2 chocolates and opens the
        // next stage, which is why stage (1, 5) reads as open after the restart.
        Player.LevelOpen(3);
        Player.SetCurrentStageNo(4);
        Player.ProcessChocoGain(2);
        Player.OpenNextStage();
        Player.AddCookie(7);
        // Two lives spent from five, so the reload has to show 3.
        Player.DecreasePiggyRemains();
        Player.DecreasePiggyRemains();
        Player.IncTryCounter();
        Player.IncTryCounter();
        Player.IncSuccessCounter();
        Player.SetFirstLevelSelectFlag(false);
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The culture is switched only around the save and the load. The finally block restores it
        // so that later tests parse numbers as before.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        // Turns sound effects off, which the reload must keep while music stays on.
        Do("press SFXToggle");

        // Saved in one region setting, loaded in another.
        CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
        try { Start("Title"); }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.True(Player.GetLevelStatus(3));
        Assert.False(Player.GetLevelStatus(2));
        Assert.True(Player.GetStageStatus(1, 5));
        Assert.False(Player.GetStageStatus(1, 6));
        Assert.Equal(2, Player.GetStageChocoGain(1, 4));
        Assert.Equal(7, Player.GetCookieCount());
        Assert.Equal(3, Player.GetPiggyRemains());
        Assert.Equal(2, Player.GetTotalTryCounter());
        Assert.Equal(1, Player.GetTotalSuccessCounter());
        Assert.False(Player.GetFirstLevelSelectFlag());
        // Only the level-select flag was cleared, so the stage-select flag still reads true.
        Assert.True(Player.GetFirstStageSelectFlag());
        Assert.False(SoundManager.mSoundManager.IsSFXOn());
        Assert.True(SoundManager.mSoundManager.IsMusicOn());
        // Two frames of play after loading leave the life count unchanged at 3.
        Do("frames 2");
        Assert.Equal(3, Player.GetPiggyRemains());

        // A PlayerManager where no SoundManager stands still loads the save.
        Runtime.Reset();
        // Clears the static instance before a fresh component is added on a bare GameObject, so
        // Player then reads whatever that new PlayerManager loaded.
        PlayerManager.mPlayerManager = null;
        new GameObject("PlayerManager").AddComponent<PlayerManager>();
        Assert.Equal(7, Player.GetCookieCount());
    }

    [Fact]
    public void ScreenTextsComeFromTheDataFileInEnglish()
    {
        Start("Title");
        TextManager texts = TextManager.mTextManager;
        string[] keys =
        {
            "TXT_SMENU_OUT", "TXT_SMENU_COLOR", "TXT_SMENU_OVER", "TXT_SMENU_LESS", "TXT_SMENU_POWER", "TXT_SMENU_CRUSH",
            "TXT_SMENU_ABSORB", "TXT_SMENU_TIMEOVER", "TXT_SMENU_CONTINUE", "TXT_SMENU_PAUSE", "TXT_SMENU_REFRESH",
            "TXT_SMENU_STAGE", "TXT_SMENU_TRYAGAIN", "TXT_SMENU_NEXT", "TXT_SMENU_CLEAR", "TXT_SMENU_GAMEOVER",
            "TXT_SMENU_END", "TXT_SMENU_GOOD", "TXT_SMENU_FAIL", "TXT_BONUS_STAGE_GUIDE", "TXT_BONUS_PAUSE_GUIDE",
            "TXT_PAUSE_MENU_GUIDE", "TXT_MISS_MENU_GUIDE", "TXT_SUCCESS_MENU_GUIDE", "TXT_GAMEOVER_MENU_GUIDE",
            "TXT_BONUS_RESULT_MENU_GUIDE", "TXT_STAGE_SELECT_GUIDE", "TXT_STAGE_SELECT_NO_PIGGY", "TXT_LEVEL_SELECT_GUIDE",
        };
        // Every listed key has to resolve to some non-empty text.
        foreach (string key in keys) Assert.NotEqual("", texts.GetString(key));
        // A "\n" written in the data file comes back as a real line break.
        Assert.Equal("Missed!\nSlide to choose", texts.GetString("TXT_MISS_MENU_GUIDE"));
        // An unknown key yields an empty string, not an exception.
        Assert.Equal("", texts.GetString("TXT_NO_SUCH_KEY"));
    }
}
