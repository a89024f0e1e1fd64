/*
 * Runs the title scene and checks its intro, the music and effects toggles and the light piggy's
 * sling aim. The toggle tests start the title twice to show that each setting is kept between
 * runs. The sling test drives pointer down, drag and up commands and then checks the guide line
 * and the piggy's position.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TitleTests : Play
{
    [Fact]
    public void TitleFadesLogoSpinsBarsPlaysMusicAndStartsTheGame()
    {
        Start("Title");
        Assert.Contains("titleBGM", Sounds());
        RawImage logo = Get<RawImage>("CompanyScreen");
        // At 0.9 seconds the logo is fully opaque and the title bar has turned. By 1.1 seconds its
        // alpha reaches zero, and by 1.6 seconds the logo is disabled.
        Do("wait 0.9");
        Assert.True(logo.enabled);
        Assert.Equal(1f, logo.fadeAlpha);
        Assert.NotEqual(0f, GameObject.Find("BoundBar4Title").transform.eulerAngles.y);
        Do("wait 0.2");
        Assert.Equal(0f, logo.fadeAlpha);
        Assert.True(logo.enabled);
        Do("wait 0.5");
        Assert.False(logo.enabled);
        Do("press Start");
        Assert.Equal("LevelSelect", Host.Scene);
    }

    [Fact]
    public void MusicToggleStopsAtOnceAndIsRestoredNextRun()
    {
        Start("Title");
        // Music stops at once on the press, with no wait. The second Start shows that the off
        // setting survives into the next run, with no title music played.
        Do("press BGMToggle");
        AudioSource music = GameObject.Find("SoundManager").GetComponents<AudioSource>()[0];
        Assert.False(music.isPlaying);
        Assert.False(GameObject.Find("BGMToggle").transform.Find("OnImage").gameObject.activeSelf);
        Assert.True(GameObject.Find("BGMToggle").transform.Find("OffImage").gameObject.activeSelf);

        Start("Title");
        Assert.False(SoundManager.mSoundManager.IsMusicOn());
        Assert.DoesNotContain("titleBGM", Sounds());
        Do("press BGMToggle");
        Assert.True(GameObject.Find("SoundManager").GetComponents<AudioSource>()[0].isPlaying);
        Assert.True(GameObject.Find("BGMToggle").transform.Find("OnImage").gameObject.activeSelf);
    }

    [Fact]
    public void EffectsToggleSilencesEffectsAndIsSaved()
    {
        Start("Title");
        // Called with its result ignored, so that the later check sees only sounds made after the
        // press.
        Sounds();
        Do("press SFXToggle");
        Assert.Empty(Sounds());
        Assert.True(GameObject.Find("SFXToggle").transform.Find("OffImage").gameObject.activeSelf);
        // With effects off, even a direct button sound call stays silent. Turning them back on
        // plays only the dial rotate sound.
        SoundManager.mSoundManager.PlayButtonSound1();
        Assert.Empty(Sounds());

        Start("Title");
        Assert.False(SoundManager.mSoundManager.IsSFXOn());
        Sounds();
        Do("press SFXToggle");
        Assert.Equal(new[] { "soundDialRotate" }, Sounds());
        Assert.True(GameObject.Find("SFXToggle").transform.Find("OnImage").gameObject.activeSelf);
    }

    [Fact]
    public void LightPiggyBendsItsGuideOnABarLaunchesAndSnapsBackOnAShortPull()
    {
        Start("Title");
        Vector3 piggy = Scenes.TitlePiggyPoint;
        Vector3 aim = new Vector3(5, 0, 6);
        // The pull point sits 2 units from the piggy on the side away from the aim, so the guide's
        // second point should land within 0.5 of (5, 0, 6).
        Vector3 pull = piggy - (aim - piggy).normalized * 2f;
        Do(Cmd("down", piggy), Cmd("drag", pull), "frames 3");
        LineRenderer guide = GameObject.Find("PiggyLight").transform.Find("GuideLine").GetComponent<LineRenderer>();
        Assert.True(Vector3.Distance(guide.positions[1], aim) < 0.5f);
        Vector3 open = new Vector3(-8, 0, -2);
        // Aiming toward (-8, 0, -2) instead stretches the guide's first segment past 39 units.
        Do(Cmd("drag", piggy - (open - piggy).normalized * 2f), "frames 2");
        Assert.True(Vector3.Distance(guide.positions[0], guide.positions[1]) > 39f);
        Do(Cmd("drag", pull), "frames 2");
        // Releasing at the first pull moves the light piggy forward in z and x and hides the
        // guide.
        Do(Cmd("up", pull), "wait 0.3");
        Vector3 moved = At("PiggyLight");
        Assert.True(moved.z > piggy.z + 1 && moved.x > 0.3f);
        Assert.False(GameObject.Find("PiggyLight").transform.Find("GuideLine").gameObject.activeSelf);

        Do("wait 10");
        Vector3 rest = At("PiggyLight");
        // After ten seconds of settling, a 0.4 unit pull is too short, so the piggy stays where it
        // rested.
        Do(Cmd("down", rest), Cmd("drag", rest + new Vector3(0, 0, -0.4f)), Cmd("up", rest + new Vector3(0, 0, -0.4f)), "wait 1");
        Assert.Equal(rest, At("PiggyLight"));

        // A drag off the floor cancels the pull and gives the sphere collider back.
        Do(Cmd("down", rest), "drag 25 0", "up 25 0");
        Assert.Equal(rest, At("PiggyLight"));
        Assert.True(GameObject.Find("PiggyLight").GetComponent<SphereCollider>().enabled);
    }
}
