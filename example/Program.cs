// The start: does the engine's part. It builds the scene the engine would load, runs one frame after
// each typed command, passes the commands on as the player's input and prints the screen on `look`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using IcePuzzle;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Words the key command accepts; any other word after key gets the unknown-command message.
    /// </summary>
    private static readonly Dictionary<string, KeyCode> s_Keys = new Dictionary<string, KeyCode>
    {
        { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow }, { "f1", KeyCode.F1 }
    };

    public static void Main(string[] args)
    {
        // Set by --pass-all; it only decides whether BuildScene adds a StageMgr root.
        bool passAll = false;
        for (int i = 0; i < args.Length; i++)
        {
            // Options are read before the scene is built, so scripts see the platform and screen
            // size when they wake; the --platform value must be an exact RuntimePlatform name, or
            // Enum.Parse throws.
            if (args[i] == "--platform" && i + 1 < args.Length)
            {
                Application.platform = Enum.Parse<RuntimePlatform>(args[++i]);
            }
            else if (args[i] == "--screen" && i + 1 < args.Length)
            {
                // The size is written as width x height: 720x1280 sets width 720 and height 1280.
                var size = args[++i].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            else if (args[i] == "--pass-all")
            {
                passAll = true;
            }
        }
        BuildScene(passAll);
        // One frame before the first command lets each Start run, so the first look already shows
        // the scene after a frame.
        Engine.Frame();
        string line;
        // End of input ends the run just as quit does.
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            string error = Command(words);
            if (error != null)
            {
                Console.WriteLine(error);
            }
            // Each command, even one rejected with a message, is followed by exactly one frame.
            Engine.Frame();
        }
    }

    // The scene: camera, the game's entry, the canvas with its screens, and the music.
    private static void BuildScene(bool passAll)
    {
        var roots = new List<GameObject>();
        // Roots are made inactive and collected, then switched on together at the end, so no
        // script wakes while later roots or the fields set below are still missing.
        GameObject Root(string name)
        {
            var go = new GameObject(name);
            go.SetActive(false);
            roots.Add(go);
            return go;
        }
        var cameraObject = Root("Main Camera");
        var camera = cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<CameraFitter>().m_Camera = camera;
        Root("main").AddComponent<main>();
        // The page list is filled while the canvas is inactive, so UIMgr already has it when it
        // wakes.
        Root("Canvas").AddComponent<UIMgr>().m_UiLists = new List<UIConfigData>
        {
            Page(UiNames.eMainUi, "MainUI", UiType.eWindow),
            Page(UiNames.eSelectionUI, "SelectionUI", UiType.eWindow),
            Page(UiNames.eGameUI, "GameUI", UiType.eWindow),
            Page(UiNames.eOperationUI, "OperationUI", UiType.ePop),
            Page(UiNames.eStoryUI, "StoryUI", UiType.ePop),
            Page(UiNames.eHowToPlayUI, "HowToPlayUI", UiType.ePop),
        };
        var audio = Root("AudioMgr");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioMgr>();
        if (passAll)
        {
            Root("StageMgr").AddComponent<StageMgr>();
        }
        // Activation follows creation order: camera, main, Canvas, AudioMgr, then StageMgr if it
        // was added.
        roots.ForEach(go => go.SetActive(true));
        // Once the scene has woken, the stored music setting is applied through the game's own call.
        AudioMgr.GetInstance().OnOffBGM();
    }

    private static UIConfigData Page(UiNames name, string prefab, UiType type)
    {
        // Prefabs are looked up under Prefabs/UI/, so "MainUI" loads Prefabs/UI/MainUI.
        return new UIConfigData { m_UiName = name, m_Prefab = Resources.Load<GameObject>("Prefabs/UI/" + prefab), m_UiType = type };
    }

    // Runs one command; says what was wrong with it, or null.
    private static string Command(string[] words)
    {
        // numbers[i] belongs to words[i + 1]; a word that is not a number becomes NaN, which the
        // case guards below reject wherever a number is needed.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
        switch (words[0])
        {
            case "look":
                Engine.Print(Console.Out);
                return null;
            case "key" when words.Length == 2 && s_Keys.ContainsKey(words[1]):
                Input.PressKey(s_Keys[words[1]]);
                return null;
            // A touch is a Began at the first point, three Moved frames at the second, then an
            // Ended that the main loop's frame after this command delivers; "touch 10 20 110 20"
            // swipes 100 units right.
            case "touch" when numbers.Length == 4 && !numbers.Any(float.IsNaN):
                var from = new Vector2(numbers[0], numbers[1]);
                var to = new Vector2(numbers[2], numbers[3]);
                Input.PutTouch(new Touch { position = from, phase = TouchPhase.Began });
                Engine.Frame();
                for (int i = 0; i < 3; i++)
                {
                    Input.PutTouch(new Touch { position = to, phase = TouchPhase.Moved });
                    Engine.Frame();
                }
                Input.PutTouch(new Touch { position = to, phase = TouchPhase.Ended });
                return null;
            // && binds tighter than ||, so this takes either a name alone or a name and a count of
            // at least 1. "click Play 2" picks the second active object named Play that has a
            // Button, in print order, and a NaN count fails the guard.
            case "click" when words.Length == 2 || words.Length == 3 && numbers[1] >= 1:
                // A fractional count is truncated, so 2.7 picks the second.
                int nth = words.Length == 3 ? (int)numbers[1] : 1;
                var button = Engine.ActiveObjects().Where(go => go.name == words[1]).Select(go => go.GetComponent<Button>())
                    .Where(b => b != null).Skip(nth - 1).FirstOrDefault();
                if (button == null)
                {
                    return "no active button " + words[1] + (nth > 1 ? " #" + nth : "");
                }
                Engine.Click(button);
                return null;
            // The offset is horizontal only and goes to the first active object with that name, in
            // print order.
            case "drag" when words.Length == 3 && !float.IsNaN(numbers[1]):
                var target = Engine.ActiveObjects().FirstOrDefault(go => go.name == words[1]);
                if (target == null)
                {
                    return "no active object " + words[1];
                }
                Engine.Drag(target, new Vector2(numbers[1], 0));
                return null;
            // With a wait of n frame steps, ceil(n) is 5 when n is 5, so this loop runs 4 frames
            // and the main loop adds the fifth. A wait of 0, or of up to one step, runs only that
            // one frame.
            case "wait" when numbers.Length == 1 && numbers[0] >= 0:
                for (int i = 1; i < Math.Ceiling(numbers[0] / Time.frameStep); i++)
                {
                    Engine.Frame();
                }
                return null;
            default:
                // Commands whose guards fail, such as "key space" or a touch with three numbers,
                // also end up here.
                return "unknown command: " + string.Join(" ", words);
        }
    }
}
