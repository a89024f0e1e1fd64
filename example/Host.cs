// The host's frame loop and typed input: each command runs frames of the stand-in engine.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Turns typed commands into engine frames: mouse commands map a board point to screen pixels
/// through the main camera and step one frame, press runs a closure from Scenes.Buttons, and wait
/// and frames step many. The last pointer position and held state stay in static fields, so later
/// frames keep reporting them without new down or up edges. Start must run first, as it registers
/// the scenes and loads one; show only reads the live objects.
/// </summary>
public static class Host
{
    static Vector3 mouse;
    static bool held;

    public static string Scene { get { return Runtime.CurrentScene; } }
    public static bool QuitRequested { get { return Runtime.QuitRequested; } }

    // A fresh start of the program: the scripts' singletons are empty and PlayerPrefs is read anew.
    public static void Start(string scene)
    {
        Runtime.Reset();
        PlayerManager.mPlayerManager = null;
        SoundManager.mSoundManager = null;
        TextManager.mTextManager = null;
        GameManager.gameManager = null;
        BonusStageManager.gainCookie = 0;
        held = false;
        Scenes.RegisterAll();
        Runtime.Load(scene);
    }

    public static string Run(string line)
    {
        // A null separator splits on any whitespace. Program skips blank lines, so w[0] exists. A
        // missing argument throws when w[1] or w[2] is read or parsed, and Program prints that as
        // an error.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "down":
                Mouse(w, true, true, false);
                break;
            case "drag":
                Mouse(w, false, true, false);
                break;
            case "up":
                Mouse(w, false, false, true);
                break;
            // Two frames at the same point: the first presses and holds, and the second releases
            // with held cleared.
            case "click":
                Mouse(w, true, true, false);
                Mouse(w, false, false, true);
                break;
            case "press":
                if (!Scenes.Buttons.TryGetValue(w[1], out Action button)) return "no button " + w[1] + "\n";
                button();
                Frames(1);
                break;
            case "slide":
                return Slide(int.Parse(w[1], CultureInfo.InvariantCulture));
            case "wait":
                // Seconds become frames at 60 per second, so wait 0.5 steps 30 frames and wait
                // 1.25 steps 75.
                Frames((int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60f));
                break;
            case "frames":
                Frames(int.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                return Show();
            default:
                return "unknown command " + w[0] + "\n";
        }
        return "";
    }

    // Board point (X, Z) to screen pixels through the main camera; one frame.
    static void Mouse(string[] w, bool down, bool hold, bool up)
    {
        var p = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), 0f, float.Parse(w[2], CultureInfo.InvariantCulture));
        // With the scene camera at y 10 and orthographicSize 20, the stub gives 25 pixels per
        // unit, so board point (0, 8) lands at pixel (300, 700).
        mouse = Camera.main.WorldToScreenPoint(p);
        // The stub returns the depth below the camera as z; setting it to 0 makes mousePosition a
        // flat screen point.
        mouse.z = 0f;
        held = hold;
        Runtime.SetMouse(mouse, down, hold, up);
        Runtime.Frame();
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !Runtime.QuitRequested; i++)
        {
            Runtime.SetMouse(mouse, false, held, false);
            Runtime.Frame();
        }
    }

    // Moves the stage menu's slider to n and lets go.
    static string Slide(int n)
    {
        GameObject canvas = GameObject.Find("UICanvas");
        Transform menu = canvas == null ? null : canvas.transform.Find("StageMenu");
        if (menu == null || !menu.gameObject.activeSelf) return "no stage menu shown\n";
        menu.GetComponent<Slider>().value = n;
        menu.GetComponent<StageMenu>().OnPointerUp(new PointerEventData());
        Frames(1);
        return "";
    }

    static string Show()
    {
        var sb = new StringBuilder();
        sb.Append("scene: ").Append(Scene).Append('\n');
        foreach (GameObject g in Runtime.ActiveObjects())
        {
            // The parent name is prefixed because many UI children share the name Text.
            string name = g.transform.parent == null ? g.name : g.transform.parent.name + "/" + g.name;
            Text text = g.GetComponent<Text>();
            if (text != null && text.enabled && text.text.Length > 0) sb.Append("  ").Append(name).Append(": ").Append(text.text.Replace("\n", "\n    ")).Append('\n');
            TextMesh mesh = g.GetComponent<TextMesh>();
            if (mesh != null && mesh.text.Length > 0) sb.Append("  ").Append(name).Append(": ").Append(mesh.text).Append('\n');
        }
        foreach (GameObject g in Runtime.ActiveObjects())
        {
            if (g.GetComponent<Rigidbody>() != null) sb.Append("  ").Append(g.name).Append(" at ").Append(g.transform.position).Append('\n');
        }
        sb.Append("  sounds: ").Append(string.Join(", ", Runtime.TakeSounds())).Append('\n');
        return sb.ToString();
    }
}
