// The scenes the scripts load, made in code: objects, names, components, children, prefabs and settings.
// Board: x to the right, z up the screen; the camera looks down from y = 10 and shows x -12..12, z -20..20.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds every scene in code when the runtime loads it: RegisterAll maps scene names to builders,
/// and each builder starts with Common, which clears Buttons and adds the missing managers and the
/// top-down camera. The builder then adds the objects, tags, layers, children and component fields
/// that the game scripts look up. Make places objects on the y = 0 plane, and Inactive hides the
/// objects that the scripts switch on later. Prefab passes an object to Runtime.MakePrefab and
/// returns it for the fields that take templates. Buttons holds the closures for Host's press
/// command and is filled anew by each builder.
/// </summary>
public static class Scenes
{
    // The buttons of the current scene, for `press NAME`.
    public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();

    // Where the stage things stand.
    public static readonly Vector3 PiggyStart = new Vector3(0, 0, -12);
    /// <summary>
    /// This is the target that every faced piece in Bars turns toward, and where the Exit object
    /// stands.
    /// </summary>
    public static readonly Vector3 ExitPoint = new Vector3(0, 0, 8);
    public static readonly Vector3 BoundBarPoint = new Vector3(-7, 0, 2);
    public static readonly Vector3 ArrowBarPoint = new Vector3(5, 0, 0);
    public static readonly Vector3 ColorChangerPoint = new Vector3(-6, 0, -12);
    public static readonly Vector3 MagnifyPoint = new Vector3(6, 0, -12);
    public static readonly Vector3 HoldBarPoint = new Vector3(-4, 0, -17);
    public static readonly Vector3 WarpInPoint = new Vector3(4, 0, -17);
    public static readonly Vector3 WarpOutPoint = new Vector3(-8, 0, 18);
    public static readonly Vector3 AbsorberPoint = new Vector3(0, 0, -19);
    public static readonly Vector3 EnemyPoint = new Vector3(9, 0, -5);
    public static readonly Vector3 TitlePiggyPoint = new Vector3(0, 0, -6);

    public static void RegisterAll()
    {
        Runtime.Register("Title", n => Title());
        Runtime.Register("LevelSelect", n => LevelSelect());
        Runtime.Register("StageSelect", n => StageSelect());
        // The bonus level builds stage 0 with bonus set, so Stage adds a BonusMinpy instead of
        // bars, and its clear-condition switch matches no case.
        Runtime.Register("BonusLevel", n => Stage(0, true));
        // The number follows the first underscore, so Stage_3 builds stage 3 with bonus off; a
        // name with no underscore throws on index 1.
        Runtime.RegisterPrefix("Stage", n => Stage(int.Parse(n.Split('_')[1]), false));
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float z = 0)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.parent = parent.transform;
        // Set after parenting, so x and z are relative to the parent; y is always 0, on the board
        // plane.
        g.transform.localPosition = new Vector3(x, 0, z);
        return g;
    }

    static GameObject Inactive(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static T Label<T>(string name, GameObject parent = null) where T : Component, new()
    {
        // Returns the component, not the object; callers use .gameObject where they need the
        // object.
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Only x and z scale, the board plane; y stays 1.
    /// </summary>
    static void Scale(GameObject g, float s) { g.transform.localScale = new Vector3(s, 1, s); }

    // Turns g so that its forward (or its right) points from it at the target.
    static void Face(GameObject g, Vector3 target, bool right = false)
    {
        Vector3 d = target - g.transform.position;
        // Atan2(d.x, d.z) is the yaw from +z toward +x, which Quaternion.Euler takes in degrees as
        // its y angle; with right set, the turn is 90 less so the right side points at the target.
        // For the arrow bar at (5, 0) facing the exit at (0, 8), d = (-5, 8), atan2 gives about
        // -32 degrees, and subtracting 90 gives about -122. g must already be placed, as d starts
        // at its position.
        float yaw = (float)(Math.Atan2(d.x, d.z) * 180.0 / Math.PI) - (right ? 90f : 0f);
        g.transform.rotation = Quaternion.Euler(0, yaw, 0);
    }

    static T Collider<T>(GameObject g, bool trigger) where T : Collider, new()
    {
        T c = g.AddComponent<T>();
        // A trigger reports overlaps and lets bodies pass; a solid collider stops them.
        c.isTrigger = trigger;
        return c;
    }

    static GameObject Prefab(GameObject g)
    {
        Runtime.MakePrefab(g);
        return g;
    }

    // SoundManager, PlayerManager and TextManager, when no earlier scene kept them; every scene holds its
    // own GameManager, whose copy undoes a pause left by the previous scene before it destroys itself.
    static void Managers()
    {
        if (GameObject.Find("SoundManager") == null)
        {
            GameObject g = Make("SoundManager");
            g.AddComponent<AudioSource>();
            g.AddComponent<AudioSource>();
            g.AddComponent<AudioSource>();
            SoundManager sm = g.AddComponent<SoundManager>();
            // Each public AudioClip field of SoundManager gets a clip named after the field, so a
            // played sound can be told apart by name.
            foreach (FieldInfo f in typeof(SoundManager).GetFields())
            {
                if (f.FieldType == typeof(AudioClip)) f.SetValue(sm, new AudioClip { name = f.Name });
            }
        }
        if (GameObject.Find("PlayerManager") == null) Make("PlayerManager").AddComponent<PlayerManager>();
        if (GameObject.Find("TextManager") == null) Make("TextManager").AddComponent<TextManager>();
        Make("GameManager").AddComponent<GameManager>();
    }

    static GameObject Common()
    {
        // Each builder calls Common first, so only the current scene's buttons answer press.
        Buttons.Clear();
        Managers();
        GameObject cam = Make("Main Camera");
        cam.transform.position = new Vector3(0, 10, 0);
        // Camera.main finds the camera by this tag, and Host.Mouse goes through it.
        cam.tag = "MainCamera";
        // On the 1000-pixel-high screen, a size of 20 gives 1000 / 40 = 25 pixels per unit.
        cam.AddComponent<Camera>().orthographicSize = 20f;
        return cam;
    }

    static void Floor()
    {
        GameObject floor = Make("Floor");
        floor.layer = 8;
        // The box is 1 high, so its top is at y = -1, one unit under pieces set at y 0.
        floor.transform.position = new Vector3(0, -1.5f, 0);
        floor.AddComponent<BoxCollider>().size = new Vector3(40, 1, 60);
    }

    static void Title()
    {
        Common();
        Floor();
        Label<RawImage>("CompanyScreen");
        Make("TitleManager").AddComponent<TitleManager>();
        foreach (string toggle in new[] { "BGMToggle", "SFXToggle" })
        {
            GameObject t = Make(toggle);
            // Each toggle object gets its own script, plus OnImage and OffImage children.
            if (toggle == "BGMToggle") t.AddComponent<BGMToggle>(); else t.AddComponent<SFXToggle>();
            Label<Image>("OnImage", t);
            Label<Image>("OffImage", t);
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject bar = Make("BoundBar4Title", null, i == 0 ? -5 : 5, 6);
            bar.layer = 9;
            bar.AddComponent<BoxCollider>().size = new Vector3(3, 1, 0.5f);
            // The bars stand at (-5, 6) and (5, 6), and only the left one has dirRotation set.
            bar.AddComponent<BoundBar4Title>().dirRotation = i == 0;
        }

        GameObject tail = Make("PiggyTail");
        tail.AddComponent<TrailRenderer>().startWidth = 0.5f;
        tail.AddComponent<PiggyTail>();
        // The tail is made a prefab before PiggyLight's pTail takes it.
        Prefab(tail);

        GameObject piggy = Make("PiggyLight", null, TitlePiggyPoint.x, TitlePiggyPoint.z);
        // Drag here is 1, against 0.5 for the stage piggy.
        piggy.AddComponent<Rigidbody>().drag = 1f;
        piggy.AddComponent<BoxCollider>();
        piggy.AddComponent<SphereCollider>();
        piggy.AddComponent<PiggyLight>().pTail = tail;
        Make("PiggyFace", piggy);
        Bodies(piggy);
        // The guide line starts hidden as a child of the piggy, with a LineRenderer beside its
        // GuideLine.
        GameObject guide = Inactive(Make("GuideLine", piggy));
        guide.AddComponent<LineRenderer>();
        guide.AddComponent<GuideLine>();

        // Each closure looks its object up by name only when it is pressed.
        Buttons["Start"] = () => GameObject.Find("TitleManager").GetComponent<TitleManager>().MoveToGame();
        Buttons["BGMToggle"] = () => GameObject.Find("BGMToggle").GetComponent<BGMToggle>().ToggleBGM();
        Buttons["SFXToggle"] = () => GameObject.Find("SFXToggle").GetComponent<SFXToggle>().ToggleSFX();
    }

    // PiggyBody and SphereBody (inactive), each a PiggyBody with a Renderer.
    static void Bodies(GameObject piggy)
    {
        GameObject body = Make("PiggyBody", piggy);
        body.AddComponent<Renderer>();
        body.AddComponent<PiggyBody>();
        GameObject sphere = Inactive(Make("SphereBody", piggy));
        sphere.AddComponent<Renderer>();
        sphere.AddComponent<PiggyBody>();
    }

    /// <summary>
    /// Indexed by level number in LevelSelect, so entry 0 is the bonus level's color. LEVEL_COUNT
    /// must not exceed its 8 entries, and the same holds for LevelPoints.
    /// </summary>
    static readonly MementoConstants.MEMENTO_COLORS[] LevelColors =
    {
        MementoConstants.MEMENTO_COLORS.ORANGE, MementoConstants.MEMENTO_COLORS.RED, MementoConstants.MEMENTO_COLORS.ORANGE,
        MementoConstants.MEMENTO_COLORS.YELLOW, MementoConstants.MEMENTO_COLORS.GREEN, MementoConstants.MEMENTO_COLORS.BLUE,
        MementoConstants.MEMENTO_COLORS.PURPLE, MementoConstants.MEMENTO_COLORS.GRAY,
    };

    // Level circles: 1 2 3 on the top row, 4 5 6 below, 7 under them, the bonus level 0 at the bottom.
    public static readonly Vector3[] LevelPoints =
    {
        new Vector3(0, 0, -11), new Vector3(-6, 0, 10), new Vector3(0, 0, 10), new Vector3(6, 0, 10),
        new Vector3(-6, 0, 3), new Vector3(0, 0, 3), new Vector3(6, 0, 3), new Vector3(0, 0, -4),
    };

    static void LevelSelect()
    {
        // CameraEffect4LevelSelect goes on the camera object that Common returns.
        Common().AddComponent<CameraEffect4LevelSelect>();
        GameObject manager = Make("LevelSelectManager");
        manager.AddComponent<LevelSelectManager>();
        for (int i = 0; i < MementoConstants.LEVEL_COUNT; i++)
        {
            // Circles are children of the manager, named LevelCircle0 upward; level 2, for
            // example, sits at (0, 10) with color ORANGE.
            GameObject circle = Make("LevelCircle" + i, manager, LevelPoints[i].x, LevelPoints[i].z);
            Scale(circle, 3);
            LevelSelectCircle lc = circle.AddComponent<LevelSelectCircle>();
            lc.levelIndex = i;
            lc.mColor = LevelColors[i];
            circle.AddComponent<SphereCollider>();
            Make("BackCircle", circle).AddComponent<Renderer>();
            Label<TextMesh>("Text1", circle);
            Label<TextMesh>("Text2", circle);
        }
        Label<Text>("LevelSelectText");
        // StartCurtain hangs under its own object named Canvas.
        Label<RawImage>("StartCurtain", Make("Canvas"));
        Indicators();
    }

    static void Indicators()
    {
        // Shared by LevelSelect and StageSelect; each indicator has a child named Text.
        GameObject piggies = Make("PiggyIndicator");
        piggies.AddComponent<PiggyIndicator>();
        Label<Text>("Text", piggies);
        GameObject cookies = Make("CookieIndicator");
        cookies.AddComponent<CookieIndicator>();
        Label<Text>("Text", cookies);
    }

    static void StageSelect()
    {
        Common();
        GameObject part = Make("ChocoGainPart");
        part.AddComponent<Renderer>();
        // ChocoGainPart becomes a prefab first so that ChocoGain inside the circle can reference
        // it; the circle is then made a prefab itself and given to StageSelectManager.
        Prefab(part);

        GameObject circle = Make("StageSelectCircle");
        Scale(circle, 2);
        circle.AddComponent<Renderer>();
        circle.AddComponent<SphereCollider>();
        circle.AddComponent<StageSelectCircle>();
        Label<TextMesh>("StageText", circle);
        Make("ChocoGain", circle).AddComponent<ChocoGain>().pfChocoGainParts = part;
        Prefab(circle);

        GameObject manager = Make("StageSelectManager");
        manager.AddComponent<StageSelectManager>().pfStageSelectCircle = circle;
        // These four objects carry only a Renderer.
        foreach (string n in new[] { "TargetZone", "InnerCircle", "OuterCircle", "CenterCircle" }) Make(n).AddComponent<Renderer>();
        Label<Text>("StageSelectText");
        Label<RawImage>("NoPiggyCurtain");
        // The masks cover the bottom and top of the screen, outside the dial.
        for (int i = 1; i <= 2; i++)
        {
            // The masks, centered at z -16 and 16 and sized 24 by 6, span x -12..12 and z -19..-13
            // and 13..19.
            GameObject mask = Make("TouchMask" + i, null, 0, i == 1 ? -16 : 16);
            mask.AddComponent<BoxCollider>().size = new Vector3(24, 1, 6);
        }
        GameObject level = Make("LevelIndicator");
        level.AddComponent<Text>();
        level.AddComponent<LevelIndicator>();
        Indicators();
        var displays = new GameObject[7];
        // BarDisplay1 to BarDisplay7 go into the array in order, so displayBar[0] is BarDisplay1.
        for (int i = 0; i < displays.Length; i++) displays[i] = Prefab(Make("BarDisplay" + (i + 1)));
        Make("BarDisplay").AddComponent<BarDisplay>().displayBar = displays;

        Buttons["ChargePiggy"] = () => GameObject.Find("StageSelectManager").GetComponent<StageSelectManager>().ChargePiggy();
    }

    static void Stage(int stage, bool bonus)
    {
        Common();
        Floor();
        for (int i = 0; i < 2; i++)
        {
            // The walls stand at x ±12.5 and are 1 wide, so their inner faces are at x ±12, the
            // screen's sides; they run 42 long, over z -21..21.
            GameObject wall = Make("Wall", null, i == 0 ? -12.5f : 12.5f, 0);
            wall.tag = "Wall";
            wall.layer = 10;
            wall.AddComponent<BoxCollider>().size = new Vector3(1, 1, 42);
            wall.AddComponent<Renderer>();
            wall.AddComponent<WallCommon>();
        }
        Ui();

        // The bonus level gets no bars and no enemy.
        if (!bonus) Bars();

        // The TailPiece template, tagged Garbage and with a Sprite child, goes to PiggyTail2 along
        // with six named tail sprites. The tail is then made a prefab itself for Piggy's pTail.
        GameObject piece = Make("TailPiece");
        piece.tag = "Garbage";
        piece.AddComponent<TailPiece>();
        Make("Sprite", piece).AddComponent<SpriteRenderer>();
        Prefab(piece);
        GameObject tail = Make("PiggyTail");
        tail.AddComponent<TrailRenderer>().startWidth = 0.5f;
        PiggyTail2 tail2 = tail.AddComponent<PiggyTail2>();
        tail2.pfTailPiece = piece;
        tail2.sprTail1 = new Sprite { name = "tail1" };
        tail2.sprTail2 = new Sprite { name = "tail2" };
        tail2.sprTail3 = new Sprite { name = "tail3" };
        tail2.sprTail4 = new Sprite { name = "tail4" };
        tail2.sprTail5 = new Sprite { name = "tail5" };
        tail2.sprTail6 = new Sprite { name = "tail6" };
        Prefab(tail);

        // The piggy starts at PiggyStart, (0, -12), with drag 0.5.
        GameObject piggy = Make("Piggy", null, PiggyStart.x, PiggyStart.z);
        piggy.AddComponent<Rigidbody>().drag = 0.5f;
        piggy.AddComponent<BoxCollider>();
        piggy.AddComponent<SphereCollider>();
        piggy.AddComponent<Piggy>().pTail = tail;
        Make("PiggyFace", piggy);
        Bodies(piggy);
        // PiggyBody2 and GuideImage start hidden, and only PiggyBody2 has a MeshFilter.
        GameObject body2 = Inactive(Make("PiggyBody2", piggy));
        body2.AddComponent<MeshFilter>();
        body2.AddComponent<Renderer>();
        body2.AddComponent<PiggyBody2>();
        Inactive(Make("GuideImage", piggy));

        GameObject ring = Make("ExitCircle");
        ring.tag = "Exit";
        Scale(ring, 2);
        Renderer ringRenderer = ring.AddComponent<Renderer>();
        ringRenderer.material.SetFloat("_OuterRadius", 0.5f);
        ringRenderer.material.SetFloat("_InnerRadius", 0.4f);
        // The ring's sphere is a trigger, so the piggy passes into it rather than bouncing off.
        Collider<SphereCollider>(ring, true);
        Prefab(ring);
        GameObject exitObj = Make("Exit", null, ExitPoint.x, ExitPoint.z);
        Exit exit = exitObj.AddComponent<Exit>();
        // Only the Exit object is placed; the ring exists as a prefab that the Exit references.
        exit.pfExitCircle = ring;

        if (bonus)
        {
            GameObject minpy = Make("BonusMinpy");
            minpy.tag = "BonusMinpy";
            minpy.AddComponent<BonusMinpy>();
            minpy.AddComponent<Rigidbody>();
            // The script puts a pickup at height 1 to fall and settle; with no gravity here, its sphere
            // stands one unit down, on the board, where a settled pickup would be.
            minpy.AddComponent<SphereCollider>().center = new Vector3(0, -1, 0);
            Prefab(minpy);
            Make("BonusStageManager").AddComponent<BonusStageManager>().pfBonusMinpy = minpy;
        }

        SceneManager scene = Make("SceneManager").AddComponent<SceneManager>();
        // Each stage's clear conditions, as a designer would set them.
        switch (bonus ? -1 : stage)
        {
            // The bonus level switches on -1 and, like stage 0 and stages above 4, matches no
            // case, so SceneManager keeps its defaults.
            case 1:
                scene.hitBarCountNeed = 1;
                break;
            case 2:
                scene.sameColor = true;
                // BLUE is the color that the ColorChanger in Bars is given.
                exit.mColor = MementoConstants.MEMENTO_COLORS.BLUE;
                break;
            case 3:
                scene.clearCountNeed = 2;
                break;
            case 4:
                scene.hitBarCountNeed = 0;
                break;
        }
    }

    static void Ui()
    {
        GameObject canvas = Make("UICanvas");
        canvas.AddComponent<UIManager>();
        // StageMenu starts hidden under UICanvas, the path Host.Slide follows, and its Slider
        // starts at 1.
        GameObject menuObj = Inactive(Make("StageMenu", canvas));
        menuObj.AddComponent<Slider>().value = 1;
        StageMenu menu = menuObj.AddComponent<StageMenu>();
        Label<Image>("CookieImage", menuObj);
        Label<Text>("LeftText", menuObj);
        Label<Text>("CenterText", menuObj);
        Label<Text>("RightText", menuObj);
        // The Handle image sits inside a child of the menu named Handle Slide Area.
        Label<Image>("Handle", Make("Handle Slide Area", menuObj));
        Label<RawImage>("ClearConditionCircle", canvas);
        Label<RawImage>("BlackCurtain NoAni", canvas);
        Label<RawImage>("WhiteCurtain", canvas);
        Label<Text>("StageText1", canvas);
        Label<Text>("StageText2", canvas);
        GameObject tutorial = Inactive(Make("TutorialImages", canvas));
        TutorialImages images = tutorial.AddComponent<TutorialImages>();
        images.tutorialImage2 = new Texture { name = "tutorial2" };
        images.tutorialImage3 = new Texture { name = "tutorial3" };
        Label<RawImage>("image01", tutorial);
        // Label returns the RawImage, so .gameObject is what gets hidden.
        Inactive(Label<RawImage>("Picture", canvas).gameObject);

        GameObject dropdown = Make("DropdownPanel");
        // It is placed 800 up in y, overriding the 0 that Make sets, and it is not under UICanvas.
        dropdown.transform.localPosition = new Vector3(0, 800, 0);
        // The menu reaches the dropdown through this field.
        menu.dropdown = dropdown.AddComponent<DropdownPanel>();
        GameObject rate = Make("SuccessRate", dropdown);
        rate.AddComponent<Text>();
        rate.AddComponent<SuccessRate>();
        GameObject cookies = Make("CookieIndicator", dropdown);
        cookies.AddComponent<DDCookieIndicator>();
        Label<Text>("Text", cookies);
        // Both the cookie and remain indicators have Text and DeltaText children.
        Label<Text>("DeltaText", cookies);
        GameObject remain = Make("RemainIndicator", dropdown);
        remain.AddComponent<RemainIndicator>();
        Label<Text>("Text", remain);
        Label<Text>("DeltaText", remain);
        GameObject mission = Make("MissionIndicator", dropdown);
        mission.AddComponent<Image>();
        mission.AddComponent<MissionIndicator>();
        Label<Text>("Text", mission);

        GameObject time = Make("TimeIndicator");
        time.AddComponent<TimeIndicator>();
        Label<Text>("Text", time);
        GameObject stageText = Make("StageIndicator");
        stageText.AddComponent<Text>();
        stageText.AddComponent<StageIndicator>();
        GameObject counter = Make("CounterUpdate");
        counter.AddComponent<CounterUpdate>();
        Label<Text>("Text", counter);
        GameObject success = Make("SuccessCounter");
        success.AddComponent<Text>();
        success.AddComponent<SuccessCounter>();

        GameObject cookiesShown = Make("SuccessCookies");
        cookiesShown.AddComponent<SuccessCookies>();
        // SuccessCookie1..3 start hidden under SuccessCookies.
        for (int i = 1; i <= 3; i++) Inactive(Make("SuccessCookie" + i, cookiesShown));

        GameObject lives = Make("PlayerCounter");
        lives.AddComponent<SpriteRenderer>();
        var frames = new Sprite[MementoConstants.MAX_PIGGY_COUNT];
        // There is one sprite per piggy count, named lives1 to livesN for N = MAX_PIGGY_COUNT, so
        // frames[0] is lives1.
        for (int i = 0; i < frames.Length; i++) frames[i] = new Sprite { name = "lives" + (i + 1) };
        lives.AddComponent<PlayerCounter>().frameSprite = frames;
    }

    // One bar of each kind, each reachable by a straight shot from the piggy's start.
    static GameObject Bar(string tag, Vector3 at, float scale)
    {
        GameObject bar = Make(tag, null, at.x, at.z);
        // The tag is the same as the name, such as BoundBar; callers that need another tag reset
        // it, as the Rotater does.
        bar.tag = tag;
        bar.layer = 9;
        Scale(bar, scale);
        bar.AddComponent<Renderer>();
        bar.AddComponent<BarCommon>();
        // Every bar gets a hidden Checker child.
        Inactive(Make("Checker", bar));
        return bar;
    }

    static void Bars()
    {
        // A second bound bar stands off every straight shot, top right.
        foreach (Vector3 at in new[] { BoundBarPoint, new Vector3(8, 0, 14) })
        {
            GameObject bound = Bar("BoundBar", at, 1);
            // Bound bars are solid, 3 by 0.6, unlike the other colliders added through Collider
            // here, which are triggers.
            Collider<BoxCollider>(bound, false).size = new Vector3(3, 1, 0.6f);
            bound.AddComponent<BarRotate>();
            Inactive(Make("RotateCircle", bound));
        }

        GameObject arrow = Bar("ArrowBar", ArrowBarPoint, 1);
        Collider<BoxCollider>(arrow, true).size = new Vector3(2, 1, 1);
        // It faces the exit with its right side; from (5, 0) that is a yaw of about -122 degrees,
        // as traced at Face.
        Face(arrow, ExitPoint, true);

        GameObject changer = Bar("ColorChanger", ColorChangerPoint, 1.5f);
        Collider<SphereCollider>(changer, true);
        changer.AddComponent<ColorChanger>().mMementoColor = MementoConstants.MEMENTO_COLORS.BLUE;
        Face(changer, ExitPoint);

        GameObject magnify = Bar("Magnify", MagnifyPoint, 1.5f);
        Collider<SphereCollider>(magnify, true);
        Face(magnify, ExitPoint);

        GameObject hold = Bar("HoldBar", HoldBarPoint, 1.5f);
        Collider<SphereCollider>(hold, true);
        Make("HoldNeedle", hold);
        hold.AddComponent<HoldBar>();
        Face(hold, ExitPoint);

        // The pair sends the piggy on from the far one with the same velocity: from WarpOutPoint the
        // shot's direction leads to the exit.
        GameObject warpIn = Bar("WarpZone", WarpInPoint, 1.5f);
        GameObject warpOut = Bar("WarpZone", WarpOutPoint, 1.5f);
        Collider<SphereCollider>(warpIn, true);
        Collider<SphereCollider>(warpOut, true);
        WarpZone zoneIn = warpIn.AddComponent<WarpZone>();
        WarpZone zoneOut = warpOut.AddComponent<WarpZone>();
        zoneIn.target = warpOut;
        zoneOut.target = warpIn;
        zoneIn.mColor = zoneOut.mColor = MementoConstants.MEMENTO_COLORS.PURPLE;

        // Shuttles 3 units along x around the bottom middle.
        GameObject absorber = Bar("Absorber", AbsorberPoint - new Vector3(1.5f, 0, 0), 1);
        Collider<BoxCollider>(absorber, true).size = new Vector3(4, 1, 1);
        Absorber ab = absorber.AddComponent<Absorber>();
        ab.movePoint = new Vector2(3, 0);
        ab.mSpeed = 1f;

        GameObject rotater = Bar("Rotater", new Vector3(-9, 0, -6), 1);
        // Bar tagged it Rotater; it is set back to Untagged, and it gets no collider.
        rotater.tag = "Untagged";
        rotater.AddComponent<Rotater>();

        // The boar is not made through Bar, so it has no Renderer, layer or Checker; it has a
        // solid sphere and a Rigidbody.
        GameObject enemy = Make("WildBoar", null, EnemyPoint.x, EnemyPoint.z);
        enemy.tag = "MovingEnemy";
        enemy.AddComponent<Rigidbody>();
        enemy.AddComponent<SphereCollider>();
        WildBoar boar = enemy.AddComponent<WildBoar>();
        boar.mPosition1 = new Vector2(-1.5f, -1.5f);
        boar.mPosition2 = new Vector2(1.5f, 1.5f);
    }
}
