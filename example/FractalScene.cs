// The start: does Unity's part for the scripts in src/. It builds the scene, runs one frame for each
// line read from standard input, holding the inputs that the line names, and prints what the
// screen shows after it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FractalScene
{
    /// <summary>
    /// Each public field name of the camera action set, such as MoveVertical or Drag, becomes a
    /// word that holds that action for one frame in Apply.
    /// </summary>
    static readonly string[] actions = Array.ConvertAll(typeof(InputMaster.CameraMovementActions).GetFields(), f => f.Name);
    static readonly string[] gradient = { "rx2", "ry1", "ry2", "ry3", "gx2", "gy1", "gy2", "gy3", "bx2", "by1", "by2", "by3" };
    static readonly string[] segmentNames = { "r12", "r23", "g12", "g23", "b12", "b23" };

    readonly List<GameObject> objects = new List<GameObject>();
    public readonly MoveCamera moveCamera;
    public readonly RayTracingMaster rayTracingMaster;
    public readonly ColourChanger colourChanger;
    public readonly Dictionary<string, Slider> sliders = new Dictionary<string, Slider>();
    public readonly Dictionary<string, TMP_InputField> hexFields = new Dictionary<string, TMP_InputField>();
    public readonly Image[] segments = new Image[segmentNames.Length];
    public readonly Toggle panelToggle;
    public readonly TMP_Dropdown centrePicker;
    public readonly GameObject partsToMove;
    public readonly ResetHighscore resetHighscore;
    public readonly TextMeshProUGUI currentScore, highscore;
    readonly PlayerLoop loop;

    /// <summary>
    /// Builds the scene as Unity loads it, with its serialized values and listeners, then wakes it.
    /// </summary>
    public FractalScene()
    {
        // These are static and outlive a scene, so each new scene starts from a centred mouse, a
        // 60 fps frame time and no held actions.
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        Time.deltaTime = 1 / 60f;
        InputAction.ReleaseAll();

        // MoveCamera goes on the same object as RayTracingMaster, and its fields are filled before
        // the loop exists, so Awake already sees them.
        rayTracingMaster = Add<RayTracingMaster>();
        moveCamera = rayTracingMaster.gameObject.AddComponent<MoveCamera>();
        moveCamera.zoomMultiplier = 1.1f;
        moveCamera.movementMultiplierK = 1f;
        moveCamera.deltaTimes = new List<float>();
        moveCamera.FPS = Add<TextMeshProUGUI>().gameObject;
        moveCamera.MaxIter = Add<TextMeshProUGUI>().gameObject;
        moveCamera.ZoomText = Add<TextMeshProUGUI>().gameObject;
        moveCamera.UICanvas = Add<Canvas>().gameObject;
        moveCamera.ModeToggle = Add<ToggleMode>().gameObject;

        colourChanger = Add<ColourChanger>();
        // Each slider gets a listener that ignores the new value and calls ColourChanger's
        // matching parameterless handler through reflection.
        foreach (var name in gradient)
        {
            var slider = sliders[name] = Add<Slider>();
            Serialize(name + "Slider", slider);
            // For example, "rx2" becomes "OnRx2SliderChanged".
            var handler = typeof(ColourChanger).GetMethod("On" + char.ToUpper(name[0]) + name.Substring(1) + "SliderChanged");
            slider.onValueChanged += _ => handler.Invoke(colourChanger, null);
        }
        for (int i = 0; i < segments.Length; i++)
        {
            Serialize(segmentNames[i], segments[i] = Add<Image>());
        }
        Serialize("rayTracingMaster", rayTracingMaster);
        Serialize("activeToggle", panelToggle = Add<Toggle>());
        panelToggle.onValueChanged += _ => colourChanger.ToggleColourChangerUI();
        Serialize("partsToMove", partsToMove = new GameObject());
        Serialize("centreColourPicker", centrePicker = Add<TMP_Dropdown>());
        centrePicker.onValueChanged += _ => colourChanger.ChangeCenterColour();
        // Each field's listener ignores the edited text and calls the edit method for its key.
        var edits = new Dictionary<string, Action> { ["outside"] = colourChanger.EditOutsideHex, ["middle"] = colourChanger.EditMiddleHex, ["inside"] = colourChanger.EditInsideHex };
        foreach (var edit in edits)
        {
            var field = hexFields[edit.Key] = Add<TMP_InputField>();
            Serialize(edit.Key + "Input", field);
            field.onEndEdit += _ => edit.Value();
        }
        Serialize("moveCamera", moveCamera);

        // ResetHighscore sits on the object that carries the Highscore component, and its
        // settingsController is set to that same object.
        resetHighscore = Add<Highscore>().gameObject.AddComponent<ResetHighscore>();
        resetHighscore.settingsController = resetHighscore.gameObject;
        currentScore = Add<TextMeshProUGUI>();
        currentScore.gameObject.AddComponent<SetCurrentScoreText>();
        highscore = Add<TextMeshProUGUI>();
        highscore.gameObject.AddComponent<SetHighscoreText>();

        // Built last, because the PlayerLoop constructor already sends Awake and OnEnable, so
        // behaviours such as the score texts have run before any line is read.
        loop = new PlayerLoop(objects);
    }

    /// <summary>
    /// The new object is registered in objects, so the PlayerLoop will run its behaviours.
    /// </summary>
    T Add<T>() where T : Component, new()
    {
        var gameObject = new GameObject();
        objects.Add(gameObject);
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Fills a private ColourChanger field by reflection, the way Unity fills fields from the
    /// scene; Type.GetField returns null for a name that does not exist, and SetValue then throws.
    /// </summary>
    void Serialize(string field, object value)
    {
        typeof(ColourChanger).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(colourChanger, value);
    }

    /// <summary>
    /// Holds the inputs that the line's words name, runs one frame and returns what the screen shows.
    /// </summary>
    public string Frame(string line)
    {
        // A new map each frame, so any action the line does not name counts as released.
        var held = new Dictionary<string, float>();
        // Only the wheel is cleared each frame; the mouse position and dt keep their last values
        // across lines.
        Input.mouseScrollDelta = new Vector2(0f, 0f);
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            // A bad word is logged and skipped while the rest of the line still applies: "scroll"
            // with no value throws ArgumentNullException, "mouse=5" throws
            // IndexOutOfRangeException, "dt=x" throws FormatException. Any other exception leaves
            // Frame.
            try { Apply(word, held); }
            catch (Exception e) when (e is FormatException || e is ArgumentNullException || e is IndexOutOfRangeException)
            {
                Console.Error.WriteLine("cannot read input: " + word);
            }
        }
        // Held only after every word is read, so the frame's Update sees all of them; Hold moves
        // the last frame's map aside, and WasPressedThisFrame compares against it.
        InputAction.Hold(held);
        loop.Frame();
        return Show();
    }

    void Apply(string word, Dictionary<string, float> held)
    {
        // The word is split at its first '=' only, so "a=b=c" gives key "a" and value "b=c".
        var parts = word.Split('=', 2);
        string key = parts[0], value = parts.Length > 1 ? parts[1] : null;
        // A bare action word holds 1; when a word repeats, the last value wins.
        if (Array.IndexOf(actions, key) >= 0) held[key] = value == null ? 1f : Number(value);
        else if (sliders.TryGetValue(key, out var slider)) slider.value = Number(value);
        else if (hexFields.TryGetValue(key, out var field))
        {
            field.text = value ?? "";
            field.onEndEdit(field.text);
        }
        else switch (key)
        {
            case "mouse":
                var xy = value.Split(',');
                Input.mousePosition = new Vector3(Number(xy[0]), Number(xy[1]), 0f);
                break;
            case "scroll": Input.mouseScrollDelta = new Vector2(0f, Number(value)); break;
            // Like a slider, the dropdown calls its listener only when the value changes.
            case "centre": centrePicker.value = int.Parse(value, CultureInfo.InvariantCulture); break;
            // Any value other than "on", a missing one included, turns the panel toggle off.
            case "colours": panelToggle.isOn = value == "on"; break;
            // Flips the mode once each time the word appears.
            case "mode": moveCamera.ModeToggle.GetComponent<ToggleMode>().Toggle(); break;
            case "reset": resetHighscore.Reset(); break;
            case "enter": colourChanger.DisableCameraMovement(); break;
            case "exit": colourChanger.EnableCameraMovement(); break;
            // The new frame time stays in force for every later line until the next dt.
            case "dt": Time.deltaTime = Number(value); break;
            default: Console.Error.WriteLine("unknown input: " + word); break;
        }
    }

    /// <summary>
    /// InvariantCulture makes "0.5" read the same in any locale.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    public static string Text(GameObject gameObject) => gameObject.GetComponent<TextMeshProUGUI>().text;

    /// <summary>
    /// Builds one line of space-separated key=value pairs. scene is "-" until something loads a
    /// scene, and the segment geometry is added only while the colour panel object is active.
    /// </summary>
    public string Show()
    {
        var m = rayTracingMaster;
        var screen = FormattableString.Invariant($"scene={SceneManager.loadedScene ?? "-"} x={MoveCamera.x:G6} y={MoveCamera.y:G6} zoom={MoveCamera.zoom:G6} fps={Text(moveCamera.FPS)} maxIter={Text(moveCamera.MaxIter)} zoomText={Text(moveCamera.ZoomText)}")
            + FormattableString.Invariant($" ui={(moveCamera.UICanvas.GetComponent<Canvas>().enabled ? "on" : "off")} current={currentScore.text} high={highscore.text} blur={m.blurStrength} centre={m.centreMode}")
            + FormattableString.Invariant($" r={m.rx2},{m.ry1},{m.ry2},{m.ry3} g={m.gx2},{m.gy1},{m.gy2},{m.gy3} b={m.bx2},{m.by1},{m.by2},{m.by3} move={(moveCamera.enabled ? "on" : "off")}");
        if (partsToMove.activeSelf)
        {
            for (int i = 0; i < segments.Length; i++)
            {
                // The cast holds because every GameObject gets a RectTransform as its first
                // component.
                var t = (RectTransform)segments[i].transform;
                // The rotation is the raw Euler z, so a segment can print as "
                // r12=(25,50)@-26.6deg*1.118".
                screen += FormattableString.Invariant($" {segmentNames[i]}=({t.anchoredPosition.x:0.###},{t.anchoredPosition.y:0.###})@{t.rotation.eulerAngles.z:0.#}deg*{t.localScale.y:0.###}");
            }
        }
        return screen;
    }

    /// <summary>
    /// Prints one line for each input line and stops at end of input.
    /// </summary>
    public static void Main()
    {
        var scene = new FractalScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(scene.Frame(line));
        }
    }
}
