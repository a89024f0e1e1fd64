/*
 * Drives game scenes through the Play base class and checks how the piggy, the bars and the moving
 * pieces behave over simulated time. Each test starts a scene with Begin, fires the piggy between
 * Scenes points with Shoot or sends mouse commands through Do, and advances the clock with wait
 * commands. It then asserts on the sounds started, positions, velocities, active children and the
 * Center menu text.
 */
using UnityEngine;
using Xunit;

public class BarTests : Play
{
    static GameObject Piggy { get { return GameObject.Find("Piggy"); } }

    /// <summary>
    /// Takes the first tagged object within 1.6 units of the point and returns whether its Checker
    /// child is active; with none in range the bar counts as unchecked.
    /// </summary>
    static bool Checked(Vector3 at)
    {
        foreach (GameObject g in GameObject.FindGameObjectsWithTag(Bar(at)))
        {
            if (Vector3.Distance(g.transform.position, at) < 1.6f) return g.transform.Find("Checker").gameObject.activeSelf;
        }
        return false;
    }

    /// <summary>
    /// Only the Scenes points named here map to their own tags; every other point, BoundBarPoint
    /// included, falls through to BoundBar.
    /// </summary>
    static string Bar(Vector3 at)
    {
        if (at == Scenes.ArrowBarPoint) return "ArrowBar";
        if (at == Scenes.ColorChangerPoint) return "ColorChanger";
        if (at == Scenes.MagnifyPoint) return "Magnify";
        if (at == Scenes.HoldBarPoint) return "HoldBar";
        if (at == Scenes.WarpInPoint) return "WarpZone";
        return "BoundBar";
    }

    [Fact]
    public void BoundBarBouncesThePiggyAndIsChecked()
    {
        Begin(1, 5);
        Shoot(Scenes.PiggyStart, Scenes.BoundBarPoint, 3);
        Do("wait 0.7");
        Assert.Contains("soundBoundBar", Sounds());
        // The bounce must leave the piggy moving along negative z at more than 5 units per second.
        Assert.True(Piggy.GetComponent<Rigidbody>().velocity.z < -5f);
        Assert.True(Checked(Scenes.BoundBarPoint));
        Assert.Equal(1, Get<SceneManager>("SceneManager").CountCheckedBars());
    }

    // Each of these bars sends the piggy on to the exit; stage 1 needs one checked bar, stage 2 the
    // exit's colour (blue, the colour changer's).
    [Theory]
    [InlineData(1, "ArrowBar", "soundArrowBar")]
    [InlineData(2, "ColorChanger", "soundColorChanger")]
    [InlineData(1, "Magnify", "soundMagnifyBar")]
    [InlineData(1, "HoldBar", "soundDialRotate")]
    [InlineData(1, "WarpZone", "soundWarpIn")]
    public void BarTurnsThePiggyOntoTheExitAndCountsForTheClear(int stage, string bar, string sound)
    {
        // The reverse of Bar: each tag in the data picks its point, and any other name would fall
        // through to WarpInPoint.
        Vector3 at = bar == "ArrowBar" ? Scenes.ArrowBarPoint : bar == "ColorChanger" ? Scenes.ColorChangerPoint
            : bar == "Magnify" ? Scenes.MagnifyPoint : bar == "HoldBar" ? Scenes.HoldBarPoint : Scenes.WarpInPoint;
        Begin(1, stage);
        Shoot(Scenes.PiggyStart, at, 3);
        Do("wait 4");
        Assert.Contains(sound, Sounds());
        Assert.True(Checked(at));
        Assert.Equal("Clear!", Menu("Center"));
        Assert.True(Vector3.Distance(Piggy.transform.position, Scenes.ExitPoint) < 3f);
        // Only the colour changer case also checks the piggy's new colour, its tail trail turned
        // off and leftover Garbage objects.
        if (bar == "ColorChanger")
        {
            Assert.Equal(MementoConstants.MEMENTO_COLORS.BLUE, Piggy.GetComponent<Piggy>().piggyColor);
            Assert.False(Piggy.transform.Find("PiggyTail(Clone)").GetComponent<TrailRenderer>().enabled);
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Garbage"));
        }
        if (bar == "Magnify") Assert.Equal(MementoConstants.MAGNIFY_RATE, Piggy.transform.localScale.x, 3);
    }

    [Fact]
    public void EnlargedPiggyPassesTheAbsorberWithOneSoundAndShrinks()
    {
        Begin(1, 5);
        // An absorber standing still on the way from the magnify bar to the exit.
        GameObject absorber = GameObject.Find("Absorber");
        absorber.GetComponent<Absorber>().enabled = false;
        absorber.transform.position = new Vector3(3, 0, -2);
        Shoot(Scenes.PiggyStart, Scenes.MagnifyPoint, 3);
        Do("wait 1.2");
        // Assert.Single on the filtered list demands exactly one absorb sound, and the x scale
        // back at 1 shows the piggy shrank.
        Assert.Single(Sounds().FindAll(s => s == "soundPiggyAbsorb"));
        Assert.Equal(1f, Piggy.transform.localScale.x, 3);
        Assert.Equal("Clear!", Menu("Center"));
    }

    [Fact]
    public void HoldBarHoldsThePiggyWhileItsNeedleTurns()
    {
        Begin(1, 5);
        Shoot(Scenes.PiggyStart, Scenes.HoldBarPoint, 3);
        Do("wait 1");
        Assert.Equal(Vector3.zero, Piggy.GetComponent<Rigidbody>().velocity);
        Assert.True(Vector3.Distance(Piggy.transform.position, Scenes.HoldBarPoint) < 0.1f);
        // The needle's local y angle must differ 0.2 s later, showing it still turns while the
        // piggy is held.
        float needle = GameObject.Find("HoldBar").transform.Find("HoldNeedle").localEulerAngles.y;
        Do("wait 0.2");
        Assert.NotEqual(needle, GameObject.Find("HoldBar").transform.Find("HoldNeedle").localEulerAngles.y);
    }

    [Fact]
    public void TappedBarIsSelectedAloneTurnsWithADragAndATapUnselects()
    {
        Begin(1, 5);
        GameObject[] bars = GameObject.FindGameObjectsWithTag("BoundBar");
        Vector3 a = bars[0].transform.position, b = bars[1].transform.position;
        // A press on the bar, a drag 2 units along x and 1 along z, then release should both
        // select the bar, shown by its RotateCircle, and turn it about y.
        Do(Cmd("down", a), Cmd("drag", a + new Vector3(2, 0, 1)), Cmd("up", a + new Vector3(2, 0, 1)));
        Assert.True(bars[0].transform.Find("RotateCircle").gameObject.activeSelf);
        Assert.Contains("soundBarSelect", Sounds());
        Assert.NotEqual(0f, bars[0].transform.eulerAngles.y);

        // A tap on the other bar moves the selection to it; a second tap on that bar clears it.
        Do(Cmd("click", b));
        Assert.True(bars[1].transform.Find("RotateCircle").gameObject.activeSelf);
        Assert.False(bars[0].transform.Find("RotateCircle").gameObject.activeSelf);
        Do(Cmd("click", b));
        Assert.False(bars[1].transform.Find("RotateCircle").gameObject.activeSelf);
    }

    [Fact]
    public void EnemiesWanderAbsorbersShuttleRotatersSpinAndExitRingsFadeAndDrop()
    {
        Begin(1, 5);
        float minX = 99, maxX = -99;
        Vector3 boar = At("WildBoar");
        float rotater = GameObject.Find("Rotater").transform.eulerAngles.y;
        float warp = GameObject.Find("WarpZone").transform.eulerAngles.y;
        // Forty 0.2 s waits, 8 s in all; every sample must keep the boar within 2 units of
        // EnemyPoint on x and on z.
        for (int i = 0; i < 40; i++)
        {
            Do("wait 0.2");
            float x = At("Absorber").x;
            minX = Mathf.Min(minX, x);
            maxX = Mathf.Max(maxX, x);
            Vector3 p = At("WildBoar");
            Assert.InRange(p.x, Scenes.EnemyPoint.x - 2, Scenes.EnemyPoint.x + 2);
            Assert.InRange(p.z, Scenes.EnemyPoint.z - 2, Scenes.EnemyPoint.z + 2);
        }
        Assert.NotEqual(boar, At("WildBoar"));
        // The absorber's x must swing out to between 0.9 and 1.6 on each side of zero.
        Assert.InRange(minX, -1.6f, -0.9f);
        Assert.InRange(maxX, 0.9f, 1.6f);
        Assert.NotEqual(rotater, GameObject.Find("Rotater").transform.eulerAngles.y);
        Assert.NotEqual(warp, GameObject.Find("WarpZone").transform.eulerAngles.y);
        // Five exit rings after 8 s, four after 10.5 s; 5 s later the fourth ring found must be
        // partly faded, alpha between 0.2 and 0.6.
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Exit").Length);
        Do("wait 2.5");
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Exit").Length);
        Do("wait 5");
        GameObject[] rings = GameObject.FindGameObjectsWithTag("Exit");
        Assert.InRange(rings[3].GetComponent<Renderer>().material.color.a, 0.2f, 0.6f);

        // Stopped while it thinks over a new destination, the boar stays put.
        WildBoar wildBoar = Get<WildBoar>("WildBoar");
        wildBoar.Go();
        wildBoar.Stop();
        boar = At("WildBoar");
        Do("wait 2");
        Assert.Equal(boar, At("WildBoar"));
    }
}
