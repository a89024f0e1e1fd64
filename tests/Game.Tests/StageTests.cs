/*
 * Plays stage scenes end to end by feeding scripted input commands to the inherited driver. Each
 * test then checks UI objects, sounds, saved player state, time scale and scene changes. A test
 * starts a stage, steps it forward with clicks, drags and waits, and asserts the state after each
 * step, so the waits set how far the game has run before each check. The static properties look
 * objects up again on every read, so they reflect the scene as it is at that moment, including a
 * Piggy that does not exist yet.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StageTests : Play
{
    /// <summary>
    /// Gives null while no object named Piggy exists, which the first test relies on before the
    /// stage begins.
    /// </summary>
    static GameObject Piggy { get { return GameObject.Find("Piggy"); } }
    static SceneManager Scene { get { return Get<SceneManager>("SceneManager"); } }
    /// <summary>
    /// Counts objects tagged Exit at the moment of reading. The tests use it to see exit rings
    /// disappear over time and come back on a restart, for example 2 after 30 seconds and 5 after
    /// Try again.
    /// </summary>
    static int Rings { get { return GameObject.FindGameObjectsWithTag("Exit").Length; } }

    [Fact]
    public void StageStartsOnFirstClickWithThreeTutorialPagesOnLevelOneStageTwo()
    {
        Start("Stage1_2");
        Player.SetCurrentStageNo(2);
        Transform ui = GameObject.Find("UICanvas").transform;
        // Two frames let the scene set up its UI before the first checks. The player counter shows
        // five lives, and play time stays at zero until the first click.
        Do("frames 2");
        Assert.True(ui.Find("ClearConditionCircle").gameObject.activeSelf);
        Assert.True(Get<SpriteRenderer>("PlayerCounter").enabled);
        Assert.Equal("lives5", Get<SpriteRenderer>("PlayerCounter").sprite.name);
        Assert.Null(Piggy);
        Assert.Equal(0f, Scene.GetPlayTime());

        // The first click hides the clear condition and the counter and spawns Piggy. The tutorial
        // then takes three more clicks, and only the last one plays the start sound and lets play
        // time run and the boar move.
        Do("click 0 15", "wait 0.5");
        Assert.False(ui.Find("ClearConditionCircle").gameObject.activeSelf);
        Assert.False(Get<SpriteRenderer>("PlayerCounter").enabled);
        Assert.NotNull(Piggy);
        RawImage page = ui.Find("TutorialImages").Find("image01").GetComponent<RawImage>();
        Assert.True(ui.Find("TutorialImages").gameObject.activeSelf);
        Do("click 0 15", "wait 0.2");
        Assert.Equal("tutorial2", page.texture.name);
        Do("click 0 15", "wait 0.2");
        Assert.Equal("tutorial3", page.texture.name);
        Assert.DoesNotContain("soundStageStart", Sounds());
        // Records the boar's position before the final click, so the later inequality shows it
        // moved once play began.
        Vector3 boar = At("WildBoar");
        Do("click 0 15", "wait 1.5");
        Assert.False(ui.Find("TutorialImages").gameObject.activeSelf);
        Assert.Contains("soundStageStart", Sounds());
        Assert.True(Scene.GetPlayTime() > 1f);
        Assert.NotEqual(boar, At("WildBoar"));
    }

    [Fact]
    public void SlingLaunchesOppositeTheDragWithATailAndAShortPullCancels()
    {
        Begin(1, 5);
        Vector3 start = Scenes.PiggyStart;
        // A drag of about 0.32 units is short: on release Piggy stays at its start and no tail is
        // attached, so the pull counts as cancelled.
        Do(Cmd("down", start), Cmd("drag", start + new Vector3(0.1f, 0, 0.3f)));
        Assert.True(Piggy.transform.Find("PiggyBody").gameObject.activeSelf);
        Do(Cmd("up", start + new Vector3(0.1f, 0, 0.3f)), "wait 0.5");
        Assert.Equal(start, Piggy.transform.position);
        Assert.Null(Piggy.transform.Find("PiggyTail(Clone)"));

        // A drag off the floor cancels the pull and gives the sphere collider back.
        Do(Cmd("down", start), "drag 25 -12", "up 25 -12");
        Assert.Equal(start, Piggy.transform.position);
        Assert.True(Piggy.GetComponent<SphereCollider>().enabled);

        // A 2 unit pull to the right shows the second body and the guide. Releasing it launches
        // Piggy left, opposite the drag, with x velocity below -15 after two frames.
        Do(Cmd("down", start), Cmd("drag", start + new Vector3(2, 0, 0)));
        Assert.True(Piggy.transform.Find("PiggyBody2").gameObject.activeSelf);
        Assert.True(Piggy.transform.Find("GuideImage").gameObject.activeSelf);
        Do(Cmd("up", start + new Vector3(2, 0, 0)), "frames 2");
        Assert.Contains("soundShoot", Sounds());
        Assert.True(Piggy.GetComponent<Rigidbody>().velocity.x < -15f);
        Assert.NotNull(Piggy.transform.Find("PiggyTail(Clone)"));
        Assert.True(Piggy.transform.Find("SphereBody").gameObject.activeSelf);
        Assert.True(Piggy.transform.position.x < start.x);
    }

    [Fact]
    public void ClearingAtTheExitPaysCookiesOpensTheNextStageAndNextLoadsIt()
    {
        Begin(1, 5);
        // A pull of 3 toward the exit. After one second this gives one try, one success and three
        // cookies, and the stage 6 flag is set both in player state and as character 6 of the
        // saved status string.
        Shoot(Scenes.PiggyStart, Scenes.ExitPoint, 3);
        Do("wait 1");
        Assert.Contains("soundSuccess", Sounds());
        Assert.Equal(1, Player.GetTotalSuccessCounter());
        Assert.Equal(1, Player.GetTotalTryCounter());
        Assert.Equal(3, Player.GetCookieCount());
        Assert.Equal(3, Player.GetStageChocoGain(1, 5));
        Assert.True(Player.GetStageStatus(1, 6));
        Assert.Equal('1', PlayerPrefs.GetString("STAGE_STATUS_KEY1")[6]);
        Assert.Equal(new[] { "Next", "Clear!", "Stage" }, new[] { Menu("Left"), Menu("Center"), Menu("Right") });
        Assert.True(GameObject.Find("SuccessCookies").transform.Find("SuccessCookie3").gameObject.activeSelf);
        // Time scale zero freezes the game behind the result menu. Sliding to the left option
        // loads stage 1_6 and makes it the current stage.
        Assert.Equal(0f, Time.timeScale);
        Do("slide 0", "wait 1");
        Assert.Equal("Stage1_6", Host.Scene);
        Assert.Equal(6, Player.GetCurrentStageNo());
    }

    [Theory]
    [InlineData(5, -5f, 20f, 3f, "Out of bounds")]
    [InlineData(5, 0f, 8f, 0.6f, "Not enough power")]
    [InlineData(5, 9f, -5f, 3f, "Crashed into an enemy")]
    [InlineData(5, 0f, -19f, 2f, "Absorbed")]
    [InlineData(2, 0f, 8f, 3f, "Wrong colour")]
    [InlineData(4, 5f, 0f, 3f, "Too many bars")]
    [InlineData(1, 0f, 8f, 3f, "Too few bars")]
    public void EachMissShowsItsReasonAndSpendsALife(int stage, float x, float z, float pull, string reason)
    {
        Begin(1, stage);
        // The crash case aims at the boar's live position, since a fixed point would not follow
        // the enemy; the other rows use their x and z. Each row spends a life, so the remaining
        // count drops to 4.
        Vector3 target = reason.StartsWith("Crashed") ? At("WildBoar") : new Vector3(x, 0, z);
        Shoot(Scenes.PiggyStart, target, pull);
        // Eight seconds gives each shot time to end in its miss before the menu text is read.
        Do("wait 8");
        Assert.Equal(reason, Menu("Center"));
        Assert.Contains("soundFail", Sounds());
        Assert.Equal(4, Player.GetPiggyRemains());
    }

    [Fact]
    public void TimeOverIsAMissAndTryAgainRestoresPiggyAndExit()
    {
        Begin(1, 5);
        // After 30 seconds two exit rings remain, and after 51 the time runs out. Try again puts
        // Piggy back, restores all five rings, hides the menu and resumes time.
        Do("wait 30");
        Assert.Equal(2, Rings);
        Do("wait 21");
        Assert.Equal("Time over", Menu("Center"));
        Assert.Equal(new[] { "Try again", "Stage" }, new[] { Menu("Left"), Menu("Right") });
        Do("slide 0", "wait 1");
        Assert.Equal(Scenes.PiggyStart, Piggy.transform.position);
        Assert.Equal(5, Rings);
        Assert.False(GameObject.Find("UICanvas").transform.Find("StageMenu").gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // The next miss brings a menu whose right option leads to stage select.
        Shoot(Scenes.PiggyStart, Scenes.AbsorberPoint, 2);
        Do("wait 2", "slide 2", "frames 2");
        Assert.Equal("StageSelect", Host.Scene);
        ChooseTutorialStage();
    }

    [Fact]
    public void GameOverContinuePaysTenCookiesAndRefillsLivesStepByStep()
    {
        Begin(1, 5);
        // Four lives are spent ahead of time so the next miss is game over, and 12 cookies cover
        // the 10 cookie continue.
        for (int i = 0; i < 4; i++) Player.DecreasePiggyRemains();
        Player.AddCookie(12);
        Shoot(Scenes.PiggyStart, Scenes.AbsorberPoint, 2);
        Do("wait 2");
        Assert.Equal("Game over", Menu("Center"));
        Assert.Equal("10", Menu("Left"));
        // Ten frames after continuing, cookies and lives are still changing, so only ranges are
        // checked. Two seconds later 2 cookies remain (12 - 10) and lives are back at 5.
        Do("slide 0", "frames 10");
        Assert.InRange(Player.GetCookieCount(), 3, 11);
        Assert.InRange(Player.GetPiggyRemains(), 1, 4);
        Assert.Equal("10", GameObject.Find("DropdownPanel").transform.Find("CookieIndicator").Find("DeltaText").GetComponent<Text>().text);
        Do("wait 2");
        Assert.Equal(2, Player.GetCookieCount());
        Assert.Equal(5, Player.GetPiggyRemains());
        Assert.Equal(Scenes.PiggyStart, Piggy.transform.position);

        // With all the lives spent again and 2 cookies left, the left option on game over now
        // leads to level select.
        for (int i = 0; i < 5; i++) Player.DecreasePiggyRemains();
        Shoot(Scenes.PiggyStart, Scenes.AbsorberPoint, 2);
        Do("wait 2", "slide 0", "frames 2");
        Assert.Equal("LevelSelect", Host.Scene);
        ChooseLevelOne();
    }

    [Fact]
    public void TappingTheExitPausesAndTheMenuContinuesRefreshesOrLeaves()
    {
        Begin(1, 5);
        // Clicking the exit pauses the game with time scale zero. Continue resumes it, and play
        // time grows past the paused value.
        Do(Cmd("click", Scenes.ExitPoint), "wait 1");
        Assert.Equal(new[] { "Refresh", "Continue", "Stage" }, new[] { Menu("Left"), Menu("Center"), Menu("Right") });
        Assert.Equal(0f, Time.timeScale);
        float paused = Scene.GetPlayTime();
        Do("slide 1", "wait 1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Scene.GetPlayTime() > paused);

        // Refresh restarts the stage: play time falls below one second and four rings are present.
        Do(Cmd("click", Scenes.ExitPoint), "wait 1", "slide 0", "wait 1");
        Assert.Equal(4, Rings);
        Assert.True(Scene.GetPlayTime() < 1f);

        // The right option leaves for stage select.
        Do(Cmd("click", Scenes.ExitPoint), "wait 1", "slide 2", "frames 2");
        Assert.Equal("StageSelect", Host.Scene);
        ChooseTutorialStage();
    }
}
