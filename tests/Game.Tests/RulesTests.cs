/*
 * Checks the game's rules one at a time: repeated clears, cookie rewards by time tier, chocolate
 * record payouts, the bounds on lives and cookies, life regeneration, first-run defaults, bonus
 * ring scoring, the stage menu slider and the reading of the text data file. Most tests play a
 * scene through Play's Begin, Shoot and Do. Others call PlayerManager, BonusStageManager or
 * StageMenu directly so that a single rule is reached without playing. MenuShown, which reads
 * whether the StageMenu under UICanvas is active, tells an in-place restart apart from a stage
 * that has ended.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests : Play
{
    static bool MenuShown { get { return GameObject.Find("UICanvas").transform.Find("StageMenu").gameObject.activeSelf; } }

    [Fact]
    public void ClearCountAboveOneRestartsInPlaceThenTheLastClearEndsTheStage()
    {
        // Stage 1-3 needs two clears. The first one puts the piggy back at the start with no menu
        // and counts a success, but pays nothing. The second shows "Clear!" and pays 3 cookies.
        Begin(1, 3);
        Shoot(Scenes.PiggyStart, Scenes.ExitPoint, 3);
        Do("wait 1");
        Assert.False(MenuShown);
        Assert.Equal(Scenes.PiggyStart, At("Piggy"));
        Assert.Equal(1, Player.GetTotalSuccessCounter());
        Assert.Equal(0, Player.GetCookieCount());
        Shoot(Scenes.PiggyStart, Scenes.ExitPoint, 3);
        Do("wait 1");
        Assert.Equal("Clear!", Menu("Center"));
        Assert.Equal(2, Player.GetTotalSuccessCounter());
        Assert.Equal(3, Player.GetCookieCount());
    }

    [Theory]
    [InlineData(12, 2)]
    [InlineData(22, 1)]
    [InlineData(32, 0)]
    public void CookiesFallByOneForEachTimeTierPassed(float seconds, int cookies)
    {
        // Waiting 12, 22 or 32 seconds before the clear pays 2, 1 or 0 cookies. On a fresh save
        // the stage's chocolate record equals what was paid.
        Begin(1, 5);
        Do("wait " + seconds);
        Shoot(Scenes.PiggyStart, Scenes.ExitPoint, 3);
        Do("wait 1");
        Assert.Equal("Clear!", Menu("Center"));
        Assert.Equal(cookies, Player.GetCookieCount());
        Assert.Equal(cookies, Player.GetStageChocoGain(1, 5));
    }

    [Fact]
    public void OnlyABetterChocolateCountPaysTheDifference()
    {
        Start("Title");
        Player.SetCurrentStageNo(3);
        // The return is only the gain above the stored best. From 0, a 2 pays 2. Then 1 and 2 pay
        // nothing. A 3 pays 3 - 2 = 1, and 3 becomes the record for stage (1, 3).
        Assert.Equal(2, Player.ProcessChocoGain(2));
        Assert.Equal(0, Player.ProcessChocoGain(1));
        Assert.Equal(0, Player.ProcessChocoGain(2));
        Assert.Equal(1, Player.ProcessChocoGain(3));
        Assert.Equal(3, Player.GetStageChocoGain(1, 3));
    }

    [Fact]
    public void TheTutorialStageSpendsNoLifeAndLivesAndCookiesStayInBounds()
    {
        // The tutorial stage labels itself "tutorial 3", and being absorbed there still shows the
        // menu but leaves all five lives.
        Begin(3, 0);
        Assert.Equal("tutorial 3", Text("StageIndicator"));
        Shoot(Scenes.PiggyStart, Scenes.AbsorberPoint, 2);
        Do("wait 2");
        Assert.Equal("Absorbed", Menu("Center"));
        Assert.Equal(5, Player.GetPiggyRemains());

        // Six spends from five stop at 0, and adding 9 caps at 5.
        for (int i = 0; i < 6; i++) Player.DecreasePiggyRemains();
        Assert.Equal(0, Player.GetPiggyRemains());
        Player.IncreasePiggy(9);
        Assert.Equal(5, Player.GetPiggyRemains());
        Player.AddCookie(3);
        // Asking for more cookies than are held returns -1 and takes none. Taking exactly 3 of 3
        // returns 0, and adding -4 to 0 still leaves 0.
        Assert.Equal(-1, Player.DecreaseCookie(5));
        Assert.Equal(3, Player.GetCookieCount());
        Assert.Equal(0, Player.DecreaseCookie(3));
        Player.AddCookie(-4);
        Assert.Equal(0, Player.GetCookieCount());
        // The bonus-life spend does not touch the count GetPiggyRemains4Select reads.
        Player.DecreasePiggyRemains4Bonus();
        Assert.Equal(5, Player.GetPiggyRemains4Select());
    }

    [Fact]
    public void RegenerationStopsAtFullAndTheNextSpentLifeRestartsTheClock()
    {
        Start("Title");
        // The save says lives were last full 900 seconds ago while they are at 5. The reload must
        // not push them past 5.
        SaveWithLastFull(900);
        Start("Title");
        Do("frames 2");
        Assert.Equal(5, Player.GetPiggyRemains());
        // The first life spent after that starts a new clock: two frames later the old timestamp
        // has not refilled it.
        Player.DecreasePiggyRemains();
        Do("frames 2");
        Assert.Equal(4, Player.GetPiggyRemains());
    }

    [Fact]
    public void FirstRunWithNothingSavedStartsOpenWithFullLivesAndSoundOn()
    {
        Start("Title");
        // A first run opens levels 0 and 1 and stage 0 of level 4, keeps level 2 and stage (1, 1)
        // closed, and starts with 5 lives, no cookies and both sounds on.
        Assert.True(Player.GetLevelStatus(0));
        Assert.True(Player.GetLevelStatus(1));
        Assert.False(Player.GetLevelStatus(2));
        Assert.True(Player.GetStageStatus(4, 0));
        Assert.False(Player.GetStageStatus(1, 1));
        Assert.Equal(5, Player.GetPiggyRemains());
        Assert.Equal(0, Player.GetCookieCount());
        Assert.True(Player.GetFirstLevelSelectFlag());
        Assert.True(SoundManager.mSoundManager.IsMusicOn());
        Assert.True(SoundManager.mSoundManager.IsSFXOn());
    }

    [Theory]
    [InlineData(new[] { 0, 1, 2, 3, 4 }, 3)]
    [InlineData(new[] { 1, 2, 3, 4 }, 2)]
    [InlineData(new[] { 4, 2 }, 1)]
    [InlineData(new[] { 3, 4 }, 0)]
    [InlineData(new int[0], 0)]
    public void BonusGainIsSetByTheInnermostRingTouched(int[] rings, int gain)
    {
        // Only the order FindGameObjectsWithTag returns the Exit rings in maps an index to a ring.
        // The gain is 3 minus the lowest index touched, floored at 0, so {4, 2} gives 1 and {3, 4}
        // gives 0. Touching no ring also gives 0.
        Start("LevelSelect");
        Do(Cmd("click", Scenes.LevelPoints[0]), "wait 1", "frames 2");
        GameObject[] all = GameObject.FindGameObjectsWithTag("Exit");
        var touched = new List<Collider>();
        foreach (int i in rings) touched.Add(all[i].GetComponent<Collider>());
        // Drains older sounds so that index 0 is the sound played by this scoring call.
        Sounds();
        Assert.Equal(gain, Get<BonusStageManager>("BonusStageManager").CheckBonusProcess(touched));
        Assert.Equal(gain > 0 ? "soundSuccess" : "soundFail", Sounds()[0]);
    }

    [Theory]
    [InlineData("miss", 1, "Stage1_5")]
    [InlineData("clear", 2, "StageSelect")]
    [InlineData("gameover", 2, "StageSelect")]
    [InlineData("bonus result", 2, "LevelSelect")]
    [InlineData("bonus pause", 2, "LevelSelect")]
    public void SliderEndsLeaveAndTheMiddleDoesNothing(string menu, int slide, string scene)
    {
        // Bonus menus are reached on the bonus level: a 0.6 shot brings up the result menu, and a
        // click at the exit point opens the pause menu.
        if (menu.StartsWith("bonus"))
        {
            Start("LevelSelect");
            Do(Cmd("click", Scenes.LevelPoints[0]), "wait 1", "click 0 15", "wait 0.5");
            if (menu == "bonus result") Shoot(Scenes.PiggyStart, Scenes.ExitPoint, 0.6f);
            else Do(Cmd("click", Scenes.ExitPoint));
        }
        else
        {
            Begin(1, 5);
            // Four spends plus the absorbed shot take all five lives, so the miss becomes the
            // game-over menu.
            if (menu == "gameover") for (int i = 0; i < 4; i++) Player.DecreasePiggyRemains();
            Shoot(Scenes.PiggyStart, menu == "clear" ? Scenes.ExitPoint : Scenes.AbsorberPoint, menu == "clear" ? 3 : 2);
        }
        // Slide position 2 is the right end, which leaves to the listed scene. Position 1, the
        // middle, leaves the miss menu showing in Stage1_5.
        Do("wait 8", "slide " + slide, "frames 2");
        Assert.Equal(scene, Host.Scene);
        if (scene != "LevelSelect" && scene != "StageSelect") Assert.True(MenuShown);
    }

    [Fact]
    public void BonusPauseLeftEndContinuesAndASliderLetGoNearAnEndSnapsToIt()
    {
        Start("LevelSelect");
        Do(Cmd("click", Scenes.LevelPoints[0]), "wait 1", "click 0 15", "wait 0.5", Cmd("click", Scenes.ExitPoint), "wait 1");
        Assert.Equal(new[] { "Continue", "Pause" }, new[] { Menu("Left"), Menu("Center") });
        Transform menu = GameObject.Find("UICanvas").transform.Find("StageMenu");
        // A value of 1.3, released, snaps to 1 and the pause menu stays up.
        menu.GetComponent<Slider>().value = 1.3f;
        // The release is sent directly with null event data instead of through a pointer.
        menu.GetComponent<StageMenu>().OnPointerUp(null);
        Assert.Equal(1f, menu.GetComponent<Slider>().value);
        Do("wait 1");
        Assert.True(MenuShown);
        // At 0.4 the release counts as the left end, "Continue". The menu hides and time runs
        // again at scale 1.
        menu.GetComponent<Slider>().value = 0.4f;
        menu.GetComponent<StageMenu>().OnPointerUp(null);
        Do("wait 1");
        Assert.False(MenuShown);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ClearingTheLastStageOpensTheNextLevelAndNextGoesToLevelSelect()
    {
        // Stage 9 is the last one shown on the dial. Clearing it opens level 2, and the left end
        // then goes to LevelSelect rather than back to a stage.
        Begin(1, 9);
        Shoot(Scenes.PiggyStart, Scenes.ExitPoint, 3);
        Do("wait 1");
        Assert.True(Player.GetLevelStatus(2));
        Do("slide 0", "wait 1");
        Assert.Equal("LevelSelect", Host.Scene);
    }

    [Fact]
    public void TextFileReadingStopsAtAShortLineAndRefusesARepeatedKey()
    {
        // The shipped text file is overwritten for this test, and the finally block writes the
        // saved contents back even when an assertion fails.
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", "DataFiles", "memento_text.txt");
        string original = File.ReadAllText(file);
        try
        {
            // Lines split on "|" into a key and three texts. The "\\n" in the source puts a
            // literal backslash-n in the file, which comes back as a line break. The two-field
            // line "short|line" stops the reading, so C after it is never loaded.
            File.WriteAllText(file, "A|Alpha\\nBeta|Korean|Japanese\nB|Bee||\nshort|line\nC|Sea||\n");
            Start("Title");
            Assert.Equal("Alpha\nBeta", TextManager.mTextManager.GetString("A"));
            Assert.Equal("Bee", TextManager.mTextManager.GetString("B"));
            Assert.Equal("", TextManager.mTextManager.GetString("C"));
            File.WriteAllText(file, "A|x||\nA|y||\n");
            // The same key on two lines makes the load throw ArgumentException.
            Assert.Throws<ArgumentException>(() => Start("Title"));
        }
        finally
        {
            File.WriteAllText(file, original);
        }
    }
}
