// Drives the example's scenes as a player would; each test has its own PlayerPrefs file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

    protected Play() { Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs); }

    public void Dispose() { File.Delete(prefs); }

    protected static PlayerManager Player { get { return PlayerManager.mPlayerManager; } }

    protected static void Start(string scene) { Host.Start(scene); }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Run(c);
    }

    // Saves the player as it is, with the last full-lives time that many seconds ago.
    protected static void SaveWithLastFull(int secondsAgo)
    {
        Player.SaveData();
        PlayerPrefs.SetString("LAST_FULLTIME", DateTime.Now.AddSeconds(-secondsAgo).ToString(System.Globalization.CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    protected static List<string> Sounds() { return Runtime.TakeSounds(); }

    protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    protected static string Text(string parent, string child = null)
    {
        Transform t = GameObject.Find(parent).transform;
        if (child != null) t = t.Find(child);
        return t.GetComponent<UnityEngine.UI.Text>().text;
    }

    // A text of the stage menu: Left, Center or Right.
    protected static string Menu(string part)
    {
        return GameObject.Find("UICanvas").transform.Find("StageMenu").Find(part + "Text").GetComponent<UnityEngine.UI.Text>().text;
    }

    protected static Vector3 At(string name) { return GameObject.Find(name).transform.position; }

    // A circle of the stage dial, by its label.
    protected static GameObject Circle(string label)
    {
        return Runtime.ActiveObjects().First(g => g.name == "StageSelectCircle(Clone)" && g.transform.Find("StageText").GetComponent<TextMesh>().text == label);
    }

    // On LevelSelect: once any zoom is over, a tap on level 1 loads the stage dial.
    protected static void ChooseLevelOne()
    {
        Do("wait 1", Cmd("click", Scenes.LevelPoints[1]), "wait 1", "frames 2");
        Assert.Equal("StageSelect", Host.Scene);
    }

    // On the stage dial: once it has zoomed in, the tutorial circle turned onto the target loads its stage.
    protected static void ChooseTutorialStage()
    {
        Do("wait 1");
        Vector3 target = At("TargetZone");
        Do(Cmd("down", Circle("T").transform.position), Cmd("drag", target), Cmd("up", target));
        Assert.Equal("Stage1_0", Host.Scene);
    }

    // A straight pull of the given length away from the target, then a release.
    protected static void Shoot(Vector3 from, Vector3 target, float pull)
    {
        Vector3 d = (target - from).normalized * pull;
        Do(Cmd("down", from), Cmd("drag", from - d), Cmd("up", from - d));
    }

    protected static string Cmd(string verb, Vector3 p)
    {
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1} {2}", verb, p.x, p.z);
    }

    // A stage started directly, with the level and stage the stage select would have set, after the
    // first click and any tutorial pages.
    protected static void Begin(int level, int stage)
    {
        Start("Stage" + level + "_" + stage);
        Player.SetCurrentLevel(level);
        Player.SetCurrentStageNo(stage);
        Do("click 0 15", "wait 0.5");
        while (GameObject.Find("UICanvas").transform.Find("TutorialImages").gameObject.activeSelf) Do("click 0 15", "wait 0.2");
        Sounds();
    }
}
