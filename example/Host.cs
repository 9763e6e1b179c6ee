/*
 * Stands in for the Unity player, which means a command-driven host. Start resets the engine,
 * clears the quit flag, registers both scene builders under their names and loads one of them. Run
 * then reads input lines on a background thread into a queue. On the calling thread it interleaves
 * those commands with fixed 1/60 s engine steps, paced against a stopwatch. Execute turns one
 * command into pointer, key, focus, button or reflection calls and returns how many frames to run
 * before the next command. Show writes a text snapshot of the screen.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the Unity Player's part: registers the scenes, runs the player loop and carries out the
/// device's commands (touches, keys, clicks, focus, the inspector's calls, waits and looks).
/// </summary>
public class Host
{
    public const int k_FramesPerSecond = 60;
    /// <summary>
    /// Every step advances the simulation by exactly 1/60 s (about 0.0167 s), however long the step
    /// really takes.
    /// </summary>
    public const float k_FrameTime = 1f / k_FramesPerSecond;

    public void Start(string i_Scene)
    {
        Engine.Reset();
        Application.QuitRequested = false;
        SceneManager.Register(GameScene.k_Name, GameScene.Build);
        SceneManager.Register(PrototypeScene.k_Name, PrototypeScene.Build);
        // i_Scene must be one of the two names registered above: GameScene.k_Name or "trajectory".
        SceneManager.LoadSceneNow(i_Scene);
    }

    public bool IsQuitting { get { return Application.QuitRequested; } }

    public void Frames(int i_Count)
    {
        // Stops early once a quit is requested. A count of zero or less runs no frames.
        for (int i = 0; i < i_Count && !IsQuitting; i++)
        {
            Engine.Step(k_FrameTime);
        }
    }

    /// <summary>
    /// Reads commands until the end of input, quit or Application.Quit; frames run at 60 a second
    /// in step with the wall clock while commands wait their turn.
    /// </summary>
    public void Run(TextReader i_Input)
    {
        // Reading on its own thread keeps a blocking ReadLine from stalling the frame loop, so
        // frames keep running while no input arrives.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = i_Input.ReadLine()) != null)
            {
                lines.Add(line);
            }
            // Marks the end of input. IsCompleted turns true only after this call and once every
            // queued line has been taken.
            lines.CompleteAdding();
        });
        // A background thread does not keep the process alive if Run returns while ReadLine is
        // still blocked.
        reader.IsBackground = true;
        reader.Start();

        Stopwatch clock = Stopwatch.StartNew();
        long frame = 0;
        // As on a device, the first frame (Awake, OnEnable, Start) runs before any command.
        int framesToWait = 1;
        while (!IsQuitting)
        {
            // Commands are taken only once the previous command's frames are used up, and at most
            // one command is taken per loop pass.
            if (framesToWait == 0)
            {
                string line;
                // TryTake does not block. When no line is waiting, the frame still runs.
                if (lines.TryTake(out line))
                {
                    framesToWait = Execute(line);
                    if (IsQuitting)
                    {
                        // Leaves the loop at once, so no further frame is stepped after the quit.
                        break;
                    }
                }
                else if (lines.IsCompleted)
                {
                    break;
                }
            }
            Engine.Step(k_FrameTime);
            frame++;
            // The count drops after each step. For example, "wait 0.5" returns 30, so 30 steps,
            // including the one in this same pass, run before the next command is read.
            if (framesToWait > 0)
            {
                framesToWait--;
            }
            // This is the wall-clock time this frame is due at, minus the time actually elapsed.
            // For frame 120 that is 2000 ms, so if the stopwatch reads 1990 the loop sleeps 10 ms.
            // When the loop is behind, it does not sleep and catches up.
            long ahead = (long)(frame * 1000.0 / k_FramesPerSecond) - clock.ElapsedMilliseconds;
            if (ahead > 0)
            {
                Thread.Sleep((int)ahead);
            }
        }
    }

    /// <summary>
    /// Carries out one command and returns how many frames pass before the next one.
    /// </summary>
    public int Execute(string i_Line)
    {
        // Runs of spaces count as one separator. A blank line does nothing and returns 0.
        string[] words = i_Line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return 0;
        }
        // A missing argument (IndexOutOfRangeException) or a bad number or name (FormatException
        // or ArgumentException) is printed here instead of ending the run.
        try
        {
            switch (words[0])
            {
                case "down":
                    // The pointer is set pressed at x y before every TouchArea is told Down.
                    Input.SetPointer(point(words), true);
                    foreach (TouchArea area in UnityEngine.Object.FindObjectsOfType<TouchArea>())
                    {
                        area.Down();
                    }
                    return 1;
                case "move":
                    Input.SetPointer(point(words), true);
                    return 1;
                case "up":
                    // Releases the pointer at its last position.
                    Input.SetPointer(Input.mousePosition, false);
                    foreach (TouchArea area in UnityEngine.Object.FindObjectsOfType<TouchArea>())
                    {
                        area.Up();
                    }
                    return 1;
                case "key":
                    // Key names are matched ignoring case, so "key escape" gives KeyCode.Escape.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    return 1;
                case "click":
                    // Button names may contain spaces, so the remaining words are joined back
                    // together with single spaces.
                    click(string.Join(" ", words.Skip(1)));
                    return 1;
                case "focus":
                    Engine.Broadcast("OnApplicationFocus", bool.Parse(words[1]));
                    return 1;
                case "call":
                    call(words);
                    return 1;
                case "wait":
                    // Converts seconds to frames with rounding and a minimum of 1. "wait 2" gives
                    // 120 frames, and "wait 0.001" rounds to 0 and becomes 1.
                    return Math.Max(1, (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * k_FramesPerSecond));
                case "show":
                    Engine.Print(Show());
                    return 0;
                case "quit":
                    Application.QuitRequested = true;
                    return 0;
                default:
                    Engine.Print("[Host] unknown command: " + i_Line);
                    return 0;
            }
        }
        catch (Exception e)
        {
            Engine.Print(string.Format("[Host] {0}: {1}", i_Line, e.Message));
            return 0;
        }
    }

    private static Vector3 point(string[] i_Words)
    {
        // Reads x and y with the invariant culture, so "1.5" parses the same in every locale. z is
        // always 0.
        return new Vector3(float.Parse(i_Words[1], CultureInfo.InvariantCulture), float.Parse(i_Words[2], CultureInfo.InvariantCulture), 0f);
    }

    private static IEnumerable<GameObject> allObjects()
    {
        // Active objects come first. OrderBy is stable, so each group keeps the engine's order,
        // and a name lookup prefers an active object over an inactive one with the same name.
        return Engine.AllObjects().OrderBy(go => go.activeInHierarchy ? 0 : 1);
    }

    private static void click(string i_Name)
    {
        // Takes the first object of that name that carries a Button. The checks below then run in
        // order: missing, hidden (inactive or disabled), not interactable, and only then pressed.
        Button button = allObjects().Where(go => go.name == i_Name).Select(go => go.GetComponent<Button>()).FirstOrDefault(b => b != null);
        if (button == null)
        {
            Engine.Print("[Click] no button " + i_Name);
        }
        else if (!button.gameObject.activeInHierarchy || !button.enabled)
        {
            Engine.Print("[Click] " + i_Name + " is hidden");
        }
        else if (!button.interactable)
        {
            Engine.Print("[Click] " + i_Name + " is not interactable");
        }
        else
        {
            Engine.Print("[Click] " + i_Name);
            button.Press();
        }
    }

    /// <summary>
    /// What the editor offers and no more: an inspector button or context menu, Reset, OnValidate, or
    /// reading a property.
    /// </summary>
    private static bool isEditorCall(MethodInfo i_Method)
    {
        // A property is allowed only through its getter, because setters start with "set_". The
        // two attributes also count when they are inherited.
        return i_Method.IsDefined(typeof(ContextMenu), true) || i_Method.IsDefined(typeof(EasyEditor.InspectorAttribute), true)
            || i_Method.Name == "Reset" || i_Method.Name == "OnValidate" || (i_Method.IsSpecialName && i_Method.Name.StartsWith("get_"));
    }

    /// <summary>
    /// call OBJECT Component.Method [args]: runs what isEditorCall allows and refuses anything else.
    /// </summary>
    private static void call(string[] i_Words)
    {
        // i_Words[2] must have the form "Type.Method". Without a dot, parts[1] throws and Execute
        // prints the error. The component is matched by its short type name, and the first match
        // wins.
        GameObject target = allObjects().FirstOrDefault(go => go.name == i_Words[1]);
        string[] parts = i_Words[2].Split('.');
        Component component = target == null ? null : target.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == parts[0]);
        if (component == null)
        {
            Engine.Print(string.Format("[Call] no {0} on {1}", parts[0], i_Words[1]));
            return;
        }
        MethodInfo method = null;
        // Walks from the runtime type up through its base types with DeclaredOnly, so private
        // methods of base classes are found too. A derived declaration is found before a base one.
        // The method must match by name and by parameter count (the words after the method name),
        // and among overloads with the same count the first one returned wins.
        for (Type type = component.GetType(); type != null && method == null; type = type.BaseType)
        {
            method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == parts[1] && m.GetParameters().Length == i_Words.Length - 3);
        }
        if (method == null)
        {
            Engine.Print(string.Format("[Call] no {0} on {1}", i_Words[2], i_Words[1]));
            return;
        }
        if (!isEditorCall(method))
        {
            Engine.Print(string.Format("[Call] refused: {0} is not an inspector button, context menu, Reset, OnValidate or property", i_Words[2]));
            return;
        }
        // Enum arguments are parsed by name, matching case. Others go through Convert.ChangeType
        // with the invariant culture, so "0.5" becomes 0.5f for a float parameter. A conversion
        // failure is not caught here and reaches Execute's handler.
        object[] args = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
            ? Enum.Parse(p.ParameterType, i_Words[i + 3])
            : Convert.ChangeType(i_Words[i + 3], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        Engine.Print("[Call] " + i_Words[1] + " " + i_Words[2]);
        try
        {
            object result = method.Invoke(component, args);
            if (method.ReturnType != typeof(void))
            {
                Engine.Print("[Call] returned " + result);
            }
        }
        catch (TargetInvocationException e)
        {
            // Invoke wraps the method's own exception, so the inner one is logged to show the
            // actual error.
            UnityEngine.Debug.LogException(e.InnerException);
        }
    }

    #region Show

    /// <summary>
    /// A graphic counts as hidden when it is inactive or disabled, when its alpha is under 0.01, or
    /// when it or any parent has an x scale whose magnitude is under 0.01, as with a UI element
    /// shrunk to zero width.
    /// </summary>
    private static bool isVisible(Graphic i_Graphic)
    {
        if (!i_Graphic.isActiveAndEnabled || i_Graphic.color.a < 0.01f)
        {
            return false;
        }
        for (Transform t = i_Graphic.transform; t != null; t = t.parent)
        {
            if (Math.Abs(t.localScale.x) < 0.01f)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// What the screen shows: the open screens, the visible texts, the current lane's ball and pins.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        // Formats the game time with two decimals and the invariant culture, for example "==
        // screen at 3.50s".
        text.AppendFormat(CultureInfo.InvariantCulture, "== screen at {0:F2}s", Time.time).AppendLine();
        // The prototypes' scene has its own report, so the bowling-specific sections below are
        // skipped.
        if (PrototypeScene.IsLoaded)
        {
            PrototypeScene.Show(text);
            return text.ToString().TrimEnd();
        }
        GUIManager gui = GUIManager.Instance;
        if (gui != null)
        {
            // Lists by reflection every public GameObject field of Screens whose object is active
            // in the hierarchy. Null fields are skipped.
            List<string> open = typeof(Screens).GetFields().Where(f => f.FieldType == typeof(GameObject))
                .Where(f => { GameObject go = (GameObject)f.GetValue(gui.Screens); return go != null && go.activeInHierarchy; })
                .Select(f => f.Name).ToList();
            text.AppendLine("Screens: " + string.Join(", ", open));
            text.AppendLine("Retry images: " + gui.RetryTransform.Count(t => t.gameObject.activeInHierarchy && t.localScale.x > 0.01f));
        }
        foreach (Text label in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (isVisible(label) && label.text.Length > 0)
            {
                // Line breaks inside a label become " / ", so each text stays on one line.
                text.AppendFormat("Text {0}: {1}", label.name, label.text.Replace("\n", " / ")).AppendLine();
            }
        }
        GameManager game = GameManager.Instance;
        if (game != null)
        {
            text.AppendFormat("Lane {0}: input {1}, mode {2}", game.CurrentGame.name, game.CurrentInputState, game.InputMode).AppendLine();
            Rigidbody ball = game.CurrentGame.BowlingBall.Rigidbody;
            // Positions are given relative to the current game, so readings are comparable
            // whichever lane is current, even though GameB sits at (20.1, 0, 17.3).
            text.AppendFormat("Ball at {0}, velocity {1}", game.CurrentGame.transform.InverseTransformPoint(ball.position), ball.velocity).AppendLine();
            // Only active pins are counted and listed.
            Pin[] pins = game.CurrentGame.PinPool.Pins.Where(p => p.gameObject.activeInHierarchy).ToArray();
            text.AppendFormat("Pins: {0} standing, {1} down", pins.Count(p => !p.IsDown), pins.Count(p => p.IsDown)).AppendLine();
            foreach (Pin pin in pins)
            {
                text.AppendFormat("  {0} at {1} {2}", pin.name, game.CurrentGame.transform.InverseTransformPoint(pin.transform.position), pin.IsDown ? "down" : "standing").AppendLine();
            }
            TrajectoryDesigner dots = TrajectoryDesigner.Instance;
            // Dots are listed only while their parent is active, and only the children that are
            // themselves active.
            if (dots != null && dots.DotsParent.gameObject.activeInHierarchy)
            {
                IEnumerable<string> shown = dots.DotsParent.Cast<Transform>().Where(d => d.gameObject.activeSelf)
                    .Select(d => game.CurrentGame.transform.InverseTransformPoint(d.position).ToString());
                text.AppendLine("Dots: " + string.Join(" ", shown));
            }
        }
        return text.ToString().TrimEnd();
    }

    #endregion
}
