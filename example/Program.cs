// The start: plays Unity's part for the game. It builds the scenes as the editor would hold them,
// creates the kept manager object, loads the splash, then reads commands, one a line, from standard
// input (see the README). Start and Run are the entry points; the tests use them too.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DorbeLix.GenericPooling;
using DorbeLix.Managers;
using DorbeLix.Settings;
using DorbeLix.UI.Panels;
using DorbeLix.UI.Popups;
using DorbeLix.UI.Widgets;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Runs the game without an editor: Start registers a builder for each scene under the name it is
/// loaded by, creates the kept manager, and loads the splash. Run then drives the scenes one
/// command at a time. The scene names match the SceneNames values, since GameManager.RequestScene
/// loads a scene by the value's ToString.
/// </summary>
public static class Program
{
    /// <summary>
    /// Trackable names of the track and logo markers. Target also names each marker object after
    /// its trackable, so these strings are what the found and lost commands take.
    /// </summary>
    public const string TrackMarker = "table-marker-01_markerRes01";
    public const string LogoMarker = "QuanoVio-trigger_final";

    /// <summary>
    /// Set by BuildManager and read by the popup command. It lives under the kept manager object,
    /// so it outlasts scene loads.
    /// </summary>
    private static GenericPopup popup;

    public static void Main()
    {
        // Start must come before any Run, since every command looks up objects in the scenes it
        // builds.
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Each command is echoed before its output, so a transcript shows which command caused
            // what. The loop ends when ReadLine returns null at the end of input.
            Console.WriteLine("> " + line);
            Run(line);
        }
    }

    public static void Start()
    {
        // Registering only stores each builder in Engine.Scenes; none of them runs here.
        Scene("GameSplash", BuildSplash);
        Scene("GameMenu", BuildMenu);
        Scene("GameMain", BuildMain);
        Engine.Load(BuildManager);
        SceneManager.LoadScene("GameSplash");
        // Lets frames pass until the splash load is no longer pending, so the first command meets
        // a started splash scene.
        Settle();
    }

    /// <summary>Runs one command; every command but show lets at least one frame pass.</summary>
    public static void Run(string line)
    {
        // RemoveEmptyEntries keeps runs of spaces from making empty words. A blank line gives no
        // words, so FirstOrDefault is null and the line is ignored without a frame.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null: return;
                case "wait":
                    // Counts the frames for the given seconds, rounded up. The small subtraction
                    // keeps float error such as 5.0000005 from adding a frame. The loop stops one
                    // short because Settle below runs the last frame. Example with a 0.02 s frame
                    // time: wait 0.1 gives 5, the loop runs four frames and Settle the fifth. Wait
                    // 0 runs no loop frame, only Settle's one.
                    for (int i = (int)Math.Ceiling(Number(w[1]) / Engine.FrameTime - 0.001f); i > 1; i--) Engine.Frame();
                    break;
                case "click":
                    Button button = Named<Button>(w[1]);
                    // A click on a hidden button is only reported, and a frame still passes.
                    if (Visible(button)) button.onClick.Invoke();
                    else Console.WriteLine(w[1] + " is not visible");
                    break;
                // Space is the only key. Key with any other word falls to the default case; key
                // with no word throws in the when clause and is caught below.
                case "key" when w[1] == "space": Engine.PressKey(KeyCode.Space); break;
                // Named accepts any component assignable to TrackableBehaviour, so the name is the
                // marker object's, as Target gives it.
                case "found": Named<TrackableBehaviour>(w[1]).SetStatus(TrackableBehaviour.Status.TRACKED); break;
                case "lost": Named<TrackableBehaviour>(w[1]).SetStatus(TrackableBehaviour.Status.NOT_FOUND); break;
                // Passes the number straight to velocityHandler on the AI car's AIManager.
                case "checkpoint": Named<AIManager>("AICar").velocityHandler(Number(w[1])); break;
                // Sets the world position. The object's children move with it, since Transform
                // keeps their positions relative to the parent.
                case "move": Named<Transform>(w[1]).position = new Vector3(Number(w[2]), Number(w[3]), Number(w[4])); break;
                case "popup" when w[1] == "okay" || w[1] == "yesno":
                    // The answer the popup reports is written to the log, so the transcript shows
                    // it.
                    popup.Show("Header", "Message", "Details", w[1] == "okay" ? GenericType.OkayOnly : GenericType.YesAndNo,
                        answer => Debug.Log("Popup answer: " + answer));
                    break;
                // Returns before Settle, so inspecting the hierarchy lets no time pass.
                case "show": Show(Named<Transform>(w[1]), ""); return;
                default: Console.WriteLine("Unknown command: " + line); return;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("Cannot run '" + line + "': " + e.Message);
            return;
        }
        Settle();
    }

    /// <summary>One frame, and more while a scene waits to load, so the new scene has started.</summary>
    private static void Settle()
    {
        // The do-while always runs at least one frame. A scene requested during that frame keeps
        // PendingScene set, so frames go on until the load has gone through.
        do Engine.Frame(); while (Engine.PendingScene != null);
    }

    /// <summary>
    /// Invariant culture makes the decimal separator a point, whatever the machine's locale.
    /// </summary>
    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// GetComponent gives null when the object lacks a T, which fails the pattern just as a missing
    /// object does. Both cases throw ArgumentException, which Run reports.
    /// </summary>
    private static T Named<T>(string name) =>
        Engine.Find(name) is GameObject go && go.GetComponent<T>() is T found ? found : throw new ArgumentException("no " + typeof(T).Name + " named " + name);

    /// <summary>A button can be pressed while it is active and no Canvas above it is off.</summary>
    private static bool Visible(Button button)
    {
        // Walks from the button up through each ancestor. A disabled Canvas anywhere on that chain
        // hides the button, as with the popup's buttons while its Canvas is off.
        for (Transform t = button.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<Canvas>() is Canvas c && !c.enabled) return false;
        }
        // Also false when the button or any ancestor is inactive, as under the HUD while it is
        // switched off.
        return button.gameObject.activeInHierarchy;
    }

    private static void Show(Transform t, string indent)
    {
        // These are the Euler angles as stored. The rotation is printed only when any of them is
        // non-zero.
        Vector3 r = t.rotation.eulerAngles;
        Console.WriteLine(indent + t.name + (t.gameObject.activeInHierarchy ? " (active)" : " (inactive)") + " at " + t.position
            + (r.magnitude > 0f ? " rotation " + r : ""));
        // Transform is skipped because its position is already on the object's line.
        foreach (Component c in t.gameObject.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            // The first matching case wins, so a SphereCollider is printed by the Collider case
            // under its own type name.
            Console.WriteLine(indent + "  - " + c switch
            {
                Renderer x => "Renderer " + (x.enabled ? "on, " : "off, ") + x.material,
                Collider x => x.GetType().Name + (x.enabled ? " on" : " off"),
                Canvas x => "Canvas " + (x.enabled ? "on" : "off"),
                Text x => "Text \"" + x.text + "\"",
                Image x => "Image " + x.color,
                Animator x => "Animator " + x.state + " at " + x.time.ToString("F2", CultureInfo.InvariantCulture) + " s",
                AudioSource x => "AudioSource " + (x.isPlaying ? "playing" : "silent") + " pitch " + x.pitch.ToString("F2", CultureInfo.InvariantCulture),
                _ => c.GetType().Name
            });
        }
        // Children follow their parent in order, four spaces further in.
        foreach (Transform child in t) Show(child, indent + "    ");
    }

    private static void Scene(string name, Action build)
    {
        // The wrapper prints the scene's name before building it, marking each load in the output.
        Engine.Scenes[name] = () =>
        {
            Console.WriteLine("Scene " + name);
            build();
        };
    }

    // Helpers that stand in for the scene files: objects, serialized fields by name, assets.

    private static GameObject Obj(string name, GameObject parent = null, params Type[] types)
    {
        // The types are passed on so a caller can ask for a RectTransform, as the HUD needle does.
        var go = new GameObject(name, types);
        // SetParent keeps the world position, so a new object stays at the origin whatever its
        // parent. Callers set positions after this call.
        go.transform.SetParent(parent?.transform);
        return go;
    }

    /// <summary>
    /// Fills serialized fields the way a scene file would. The arguments alternate field name and
    /// value, and target is returned so the call can be used inline, as for the AI car's
    /// components.
    /// </summary>
    private static T Set<T>(T target, params object[] fieldsAndValues)
    {
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
        {
            Type t = target.GetType();
            FieldInfo f = null;
            // Climbs the base types because GetField with these flags does not return private
            // fields declared on a base class.
            for (; f == null; t = t.BaseType) f = t.GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(target, fieldsAndValues[i + 1]);
        }
        return target;
    }

    private static Button Btn(string name, GameObject parent, Action<Button> onClick)
    {
        // The listener closes over b, so the handler gets the pressed button and one panel's
        // OnClick can tell its buttons apart.
        Button b = Obj(name, parent).AddComponent<Button>();
        b.onClick.AddListener(() => onClick(b));
        return b;
    }

    private static T Panel<T>(string name, GameObject parent, out CanvasSwitcher switcher) where T : Component
    {
        // AddComponent passes each new component to Engine.Wake at once, so the Canvas and
        // CanvasSwitcher exist before T is added.
        GameObject go = Obj(name, parent);
        go.AddComponent<Canvas>();
        switcher = go.AddComponent<CanvasSwitcher>();
        return go.AddComponent<T>();
    }

    /// <summary>
    /// An asset is a plain object carrying only a name, which is what Show prints for a material
    /// without colors.
    /// </summary>
    private static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>
    /// Uses 44100 samples a second, so the clip lasts the given seconds: 0.2 gives 8820 samples and
    /// a length of 0.2.
    /// </summary>
    private static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    private static T Target<T>(string trackableName) where T : MonoBehaviour
    {
        // The object is named after its trackable, which is how Named finds it for the found and
        // lost commands.
        GameObject go = Obj(trackableName);
        go.AddComponent<ImageTargetBehaviour>().TrackableName = trackableName;
        return go.AddComponent<T>();
    }

    private static GameObject Car(string name, GameObject parent, int layer, Vector3 at)
    {
        GameObject car = Obj(name, parent);
        // Each car gets the Car tag, the given layer, a material named after it, and a sphere
        // collider of radius 0.1.
        car.tag = "Car";
        car.layer = layer;
        car.transform.position = at;
        car.AddComponent<Renderer>().material = Asset<Material>(name);
        car.AddComponent<SphereCollider>().radius = 0.1f;
        return car;
    }

    // The kept manager object and the scenes.

    private static void BuildManager()
    {
        GameObject go = Obj("Manager");
        // Manager calls DontDestroyOnLoad on this object in its Awake.
        go.AddComponent<Manager>();
        // This is the address RequestWebsite opens.
        Set(go.AddComponent<GameManager>(), "_websiteURL", "https://example.com/");
        // Every mixer group, snapshot and clip that AudioManager serializes is set here by field
        // name. Each Clip's length equals its seconds argument.
        Set(go.AddComponent<AudioManager>(), "fadeInTime", 1f, "fadeOutTime", 1f, "mixer", Asset<AudioMixer>("Mixer"),
            "Logo", Asset<AudioMixerGroup>("Logo"), "Track", Asset<AudioMixerGroup>("Track"),
            "Marker", Asset<AudioMixerGroup>("Marker"), "CarFx", Asset<AudioMixerGroup>("CarFx"),
            "LogoSS", Asset<AudioMixerSnapshot>("LogoSS"), "TrackSS", Asset<AudioMixerSnapshot>("TrackSS"),
            "Black", Asset<AudioMixerSnapshot>("Black"), "MarkerSS", Asset<AudioMixerSnapshot>("MarkerSS"),
            "_menuClick", Clip("menu-click", 0.2f), "_menuBack", Clip("menu-back", 0.2f),
            "_CountdownOngoing", Clip("countdown-beep", 0.3f), "_CountdownDone", Clip("countdown-go", 0.5f),
            "_Gantry", Clip("gantry", 0.5f), "_musicIntro", Clip("music-intro", 4f), "_musicOutro", Clip("music-outro", 3f),
            "_LogoBGM", Clip("logo-music", 8f), "_markerBGM", Clip("marker-music", 8f),
            "_musicLoops", new[] { Clip("music-loop-1", 8f), Clip("music-loop-2", 8f) });
        go.AddComponent<UIManager>();
        go.AddComponent<ScoreManager>();
        go.AddComponent<PoolingManager>();

        // The popup is a child of the manager object. DontDestroyOnLoad marks the whole root as
        // kept, so the popup survives scene loads with the managers.
        popup = Panel<GenericPopup>("Popup", go, out CanvasSwitcher switcher);
        GameObject p = popup.gameObject;
        // Off at start, so the popup stays hidden and Visible refuses its buttons until it is
        // shown.
        p.GetComponent<Canvas>().enabled = false;
        Animator animator = p.AddComponent<Animator>();
        // Panel-Standby, added first, is the state the animator starts in.
        animator.AddState("Panel-Standby", 0f);
        // Show and Hide each last 0.25 s and send OnAnimationComplete to the popup's scripts at
        // their end.
        animator.AddState("Panel-Show", 0.25f, (0.25f, "OnAnimationComplete", null));
        animator.AddState("Panel-Hide", 0.25f, (0.25f, "OnAnimationComplete", null));
        animator.AddState("Panel-InstantShow", 0f);
        // These two are public fields, set directly.
        popup._canvas = switcher;
        popup._animator = animator;
        // All three answer buttons share popup.OnClick; the button passed in tells them apart.
        Set(popup, "_imageHeader", Obj("HeaderImage", p).AddComponent<Image>(), "_imageBackground", Obj("Background", p).AddComponent<Image>(),
            "_textHeader", Obj("Header", p).AddComponent<Text>(), "_textMessage", Obj("Message", p).AddComponent<Text>(),
            "_textDetails", Obj("Details", p).AddComponent<Text>(), "_buttonOkay", Btn("Okay", p, popup.OnClick),
            "_buttonYes", Btn("Yes", p, popup.OnClick), "_buttonNo", Btn("No", p, popup.OnClick));
    }

    private static void BuildSplash()
    {
        SplashPanel splash = Obj("SplashPanel").AddComponent<SplashPanel>();
        // The Next button calls SplashPanel's OnClick with itself.
        Set(splash, "_buttonNext", Btn("Next", splash.gameObject, splash.OnClick));
    }

    private static void BuildMenu()
    {
        // The menu panel comes first, so its Start reads the first-run flag before the introduction clears it.
        MenuPanel menu = Panel<MenuPanel>("MenuPanel", null, out _);
        GameObject go = menu.gameObject;
        // All three buttons share menu.OnClick, which receives the pressed button.
        Button start = Btn("Start", go, menu.OnClick), website = Btn("Website", go, menu.OnClick), info = Btn("Info", go, menu.OnClick);
        // The introduction, info and loading panels sit under the menu object, each with its own
        // Canvas and CanvasSwitcher.
        IntroductionPanel intro = Panel<IntroductionPanel>("IntroductionPanel", go, out CanvasSwitcher introCanvas);
        Set(intro, "_panel", introCanvas, "_buttonClose", Btn("IntroClose", intro.gameObject, intro.OnClick));
        InfoPanel infoPanel = Panel<InfoPanel>("InfoPanel", go, out CanvasSwitcher infoCanvas);
        Set(infoPanel, "_popup", infoCanvas, "_buttonClose", Btn("InfoClose", infoPanel.gameObject, infoPanel.OnClick));
        LoadingPanel loading = Panel<LoadingPanel>("LoadingPanel", go, out CanvasSwitcher loadingCanvas);
        Set(loading, "_panel", loadingCanvas);
        Set(menu, "_buttonStart", start, "_buttonQuanovioURL", website, "_buttonInfo", info,
            "_panelIntroduction", intro, "_panelInfo", infoPanel, "_panelLoading", loading);
    }

    private static void BuildMain()
    {
        // The AR camera carries only Vuforia's ComponentFactoryStarterBehaviour.
        Obj("ARCamera").AddComponent<ComponentFactoryStarterBehaviour>();

        // The track marker: a closed loop of 17 nodes (the last on the first), the cars and the gantry.
        CustomTrackableEventHandler trackHandler = Target<CustomTrackableEventHandler>(TrackMarker);
        GameObject track = trackHandler.gameObject;
        // Node i sits at angle i·π/8 on a unit circle around the track: node 0 at (0, 0, 1), node
        // 4 at (1, 0, 0), node 8 at (0, 0, -1), and node 16 back at (0, 0, 1).
        Transform[] nodes = Enumerable.Range(0, 17).Select(i =>
        {
            GameObject node = Obj("Node" + i, track);
            node.transform.position = new Vector3(MathF.Sin(i * MathF.PI / 8f), 0f, MathF.Cos(i * MathF.PI / 8f));
            return node.transform;
        }).ToArray();
        PathMovement path = Obj("PathManager", track).AddComponent<PathMovement>();
        path.path2DO = nodes;
        // The AI car starts on node 0.
        GameObject ai = Car("AICar", track, 9, nodes[0].position);
        EngineAudioHandler engine = Set(ai.AddComponent<EngineAudioHandler>(), "engineFx", Clip("engine", 3f), "_engineSource", ai.AddComponent<AudioSource>());
        AIManager aiManager = Set(ai.AddComponent<AIManager>(), "parent", ai, "pathManager", path, "engineAudioHandler", engine);
        // mode is a public field, set after Set wires the rest.
        aiManager.mode = AIManager.AIMode.Race;
        // The player car starts at (0, 0, -3), off the loop and three units from its centre.
        Car("PlayerCar", track, 8, new Vector3(0f, 0f, -3f));
        GameObject gantry = Obj("Gantry", track);
        // The gantry stands on node 4, at (1, 0, 0). Its sphere collider is a trigger of radius
        // 0.2.
        gantry.transform.position = nodes[4].position;
        gantry.AddComponent<Renderer>();
        SphereCollider gate = gantry.AddComponent<SphereCollider>();
        gate.isTrigger = true;
        gate.radius = 0.2f;
        Set(gantry.AddComponent<GantryLight>(), "Green", Asset<Material>("Green"), "Red", Asset<Material>("Red"));

        // The logo marker: the animated logo and its replay button.
        CustomTrackableEventHandler logoHandler = Target<CustomTrackableEventHandler>(LogoMarker);
        GameObject logo = Obj("Logo", logoHandler.gameObject);
        Material logoMaterial = Asset<Material>("LogoMaterial");
        logo.AddComponent<Renderer>().material = logoMaterial;
        Animator logoAnimator = logo.AddComponent<Animator>();
        logoAnimator.AddState("Idle", 0f);
        // Animator events go by SendMessage to the scripts on the Logo object. LogoAnimEvents must
        // stay on this object for startMusic, toMetallic, toSmooth and showReplayBtn, at 0.5, 1.5,
        // 3 and 5 s, to reach it.
        logoAnimator.AddState("Take 001", 6f, (0.5f, "startMusic", null), (1.5f, "toMetallic", null), (3f, "toSmooth", null), (5f, "showReplayBtn", null));
        LogoAnimEvents logoEvents = logo.AddComponent<LogoAnimEvents>();
        // The replay button sits on the marker object, not on the logo, and calls
        // logoEvents.replay directly.
        GameObject replay = Btn("Replay", logoHandler.gameObject, b => logoEvents.replay()).gameObject;
        logoEvents.mat = logoMaterial;
        logoEvents.mat_red = Asset<Material>("LogoRed");
        logoEvents.mat_black = Asset<Material>("LogoBlack");
        logoEvents.markerEmpty = Asset<Material>("MarkerEmpty");
        logoEvents.replayBtn = replay;
        // The logo handler and the track handler both get the logo animator and the replay button.
        Set(logoHandler, "logoAnimator", logoAnimator, "ReplayBtn", replay);

        // Another animated marker, and a plain one.
        CustomTrackableEventHandler animHandler = Target<CustomTrackableEventHandler>("marker-anim");
        GameObject model = Obj("marker-anim-model", animHandler.gameObject);
        model.AddComponent<Renderer>().material = Asset<Material>("MarkerModel");
        Animator modelAnimator = model.AddComponent<Animator>();
        modelAnimator.AddState("Idle", 0f);
        // Take 001 here has no events; MarkerAnimHandler only starts and resets it.
        modelAnimator.AddState("Take 001", 4f);
        Set(animHandler, "animHandler", model.AddComponent<MarkerAnimHandler>());
        // The default marker uses DefaultTrackableEventHandler and a model with a plain Collider.
        GameObject plain = Obj("marker-default-model", Target<DefaultTrackableEventHandler>("marker-default").gameObject);
        plain.AddComponent<Renderer>().material = Asset<Material>("MarkerDefault");
        plain.AddComponent<Collider>();

        // The HUD, shown while the track marker is tracked, with the countdown under it.
        GameObject hud = Obj("HUD");
        HudPanel hudPanel = hud.AddComponent<HudPanel>();
        // The needle is the one object here created with a RectTransform. The HUD panel also gets
        // the path, as pathManager.
        Set(hudPanel, "_rectNeedle", Obj("Needle", hud, typeof(RectTransform)).transform, "_buttonWheel", Btn("Wheel", hud, hudPanel.OnClick),
            "_textDetails", Obj("Vehicles", hud).AddComponent<Text>(), "pathManager", path);
        Set(hud.AddComponent<LightSwitcher>(), "_imageLightA", Obj("LightA", hud).AddComponent<Image>(), "_imageLightB", Obj("LightB", hud).AddComponent<Image>());
        MainPanel mainPanel = hud.AddComponent<MainPanel>();
        Set(mainPanel, "_buttonBack", Btn("Back", hud, mainPanel.OnClick));
        GameObject countdown = Obj("Countdown", hud);
        Animator countdownAnimator = countdown.AddComponent<Animator>();
        countdownAnimator.AddState("Idle", 0f);
        // PlayBeeps gets 0, 1 and 2 at seconds 0, 1 and 2, and CountdownEnd comes at 3 s. The 0 s
        // event fires on the first frame after the state is played, because Advance includes the
        // current time when it sends events.
        countdownAnimator.AddState("CountdownAnim", 3.5f, (0f, "PlayBeeps", 0), (1f, "PlayBeeps", 1), (2f, "PlayBeeps", 2), (3f, "CountdownEnd", null));
        // CountdownCueHandler sits with the animator, so it receives those messages.
        Set(countdown.AddComponent<CountdownCueHandler>(), "pathMovement", path);
        // Deactivated after all its components are added. UIManager.stopCountdown still finds the
        // countdown because it searches inactive objects too.
        hud.SetActive(false);

        // Wired last because it needs objects from every section above.
        Set(trackHandler, "pathManager", path, "aiManager", aiManager, "HUD", hud, "logoAnimator", logoAnimator,
            "countdownAnimator", countdownAnimator, "ReplayBtn", replay);
    }
}
