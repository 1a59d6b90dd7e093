/*
 * Drives the game from text: Run splits a line into words, takes the first as the command, and
 * then either sets Input values and steps the engine through Frames, or reads the scene and writes
 * what it finds to the output. Objects are named by slash paths. Find resolves them and PathOf
 * prints them, so a path that has been printed can be given back. Call and Show reach components
 * through reflection, and Format turns what they read into text. An error in one line is reported
 * and the next line still runs.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity's part for the player: each command line becomes the input of the next frames, which it
/// runs at 30 a second, or prints what the screen shows. The commands are listed in README.
/// </summary>
public class Player
{
    /// <summary>
    /// Seconds become frames in "wait": "wait 0.5" gives Math.Round(0.5 / (1/30)) = 15 frames, and
    /// "wait 0.1" rounds to 3.
    /// </summary>
    public const float FrameTime = 1f / 30;
    readonly TextWriter output;

    public Player(TextWriter output)
    {
        this.output = output;
        // Once the game quits, Frames stops stepping and the read loop in Program ends.
        Application.quitting += () => HasQuit = true;
    }

    public bool HasQuit { get; private set; }

    public void Run(string line)
    {
        // Splits on spaces only, so a tab stays inside a word. A blank line or a line starting
        // with "#" does nothing.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        // Keeps the text after the command word with its inner spacing, for the commands that take
        // free text, such as "lua" and "type".
        string rest = words.Length > 1 ? line.Trim().Substring(words[0].Length).Trim() : "";
        try
        {
            // A missing argument makes words[1] or words[2] throw an index error, which the
            // general catch below reports with the line.
            switch (words[0])
            {
                case "wait":
                    Frames((int)Math.Round(Number(words[1]) / FrameTime));
                    break;
                case "click":
                    Press(0, words[1]);
                    break;
                case "drag":
                    // Moves to the first path and holds the button for one frame, then spends one
                    // frame at each further path before releasing. "drag A B C" runs 1 + 2 + 1 = 4
                    // frames.
                    MoveTo(words[1]);
                    Input.SetButton(0, true);
                    Frames(1);
                    foreach (var path in words.Skip(2))
                    {
                        MoveTo(path);
                        Frames(1);
                    }
                    Input.SetButton(0, false);
                    Frames(1);
                    break;
                case "rightclick":
                    // Presses the right button at wherever the mouse already is, so no Button's
                    // onClick is run.
                    Press(1, null);
                    break;
                case "middledrag":
                    Input.SetButton(2, true);
                    Frames(1);
                    // Moves the mouse relative to its current position while the middle button is
                    // held, over three frames in all.
                    Input.SetMousePosition(Input.mousePosition + new Vector3(Number(words[1]), Number(words[2]), 0));
                    Frames(1);
                    Input.SetButton(2, false);
                    Frames(1);
                    break;
                case "key":
                    // KeyCode names must match exactly. An unknown name throws and is reported.
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    Frames(1);
                    break;
                case "scroll":
                    Input.SetAxis("Mouse ScrollWheel", Number(words[1]));
                    Frames(1);
                    break;
                case "axis":
                    // No frame is stepped here, unlike "scroll".
                    Input.SetAxis(words[1], Number(words[2]));
                    break;
                case "call":
                    // Every word after the method name is a string argument that Call converts to
                    // the parameter's type.
                    Call(Find(words[1]), words[2], words.Skip(3).ToArray());
                    break;
                case "type":
                    // Drops the path from rest and writes the remaining text straight into the
                    // InputField, without stepping a frame.
                    Find(words[1]).GetComponent<InputField>().text = rest.Substring(words[1].Length).Trim();
                    break;
                case "show":
                    Show(Find(words[1]));
                    break;
                case "texts":
                    // Lists only Text components that are enabled on active objects, each under
                    // its full path.
                    foreach (var text in EngineHost.Objects.Select(o => o.GetComponent<Text>()).Where(t => t != null && t.enabled && t.gameObject.activeInHierarchy))
                    {
                        output.WriteLine($"{PathOf(text.gameObject)}: {text.text}");
                    }
                    break;
                case "lua":
                    LuaMgr.Instance.DoString(rest);
                    break;
                default:
                    output.WriteLine($"? unknown command: {words[0]}");
                    break;
            }
        }
        catch (TargetInvocationException e)
        {
            // What the called method throws is logged and the game goes on, as in Unity.
            Debug.LogError(e.InnerException);
        }
        catch (Exception e)
        {
            // All other failures, including parse errors, bad paths and missing methods, are
            // written as "? line: message", and the loop carries on.
            output.WriteLine($"? {line}: {e.Message}");
        }
    }

    void Frames(int count)
    {
        // Stops early if the game quits partway through a wait.
        for (int i = 0; i < count && !HasQuit; i++)
        {
            EngineHost.Step(FrameTime);
        }
    }

    void Press(int button, string path)
    {
        if (path != null)
        {
            MoveTo(path);
        }
        Input.SetButton(button, true);
        Frames(1);
        Input.SetButton(button, false);
        // A Button released on while it is enabled and shown runs its onClick before the frame's
        // scripts, as the event system does.
        var uiButton = path == null ? null : Find(path).GetComponent<Button>();
        // Find runs again after the press frame, so an object removed during that frame makes the
        // click fail with "no object" before its onClick.
        if (uiButton != null && uiButton.enabled && uiButton.gameObject.activeInHierarchy)
        {
            uiButton.onClick.Invoke();
        }
        // A click therefore always takes two frames: one with the button down and one after its
        // release.
        Frames(1);
    }

    /// <summary>
    /// A UI object's position is on the screen already; a world object is seen through the camera.
    /// </summary>
    public static void MoveTo(string path)
    {
        var transform = Find(path).transform;
        // Camera.main must exist for world objects. UI objects under the Canvas carry a
        // RectTransform and skip the camera.
        Input.SetMousePosition(transform is RectTransform ? transform.position : Camera.main.WorldToScreenPoint(transform.position));
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.5" parse the same on every system locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An object by name, then a child by name or by its index at each "/".
    /// </summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // The first segment matches any object in EngineHost.Objects by name, and the first match
        // wins when names repeat.
        var go = EngineHost.Objects.FirstOrDefault(o => o.name == names[0]);
        foreach (var name in names.Skip(1))
        {
            var children = Enumerable.Range(0, go?.transform.childCount ?? 0).Select(i => go.transform.GetChild(i));
            // A numeric segment is always read as an index, so "GameBottom/2" is the third child,
            // and a child whose name is only digits can't be reached by name. An index out of
            // range gives null.
            go = (int.TryParse(name, out int index) ? children.ElementAtOrDefault(index) : children.FirstOrDefault(c => c.name == name))?.gameObject;
        }
        // Once a segment misses, go stays null through the remaining segments, and the whole path
        // is reported.
        return go ?? throw new ArgumentException("no object " + path);
    }

    static string PathOf(GameObject go)
    {
        // Builds the path from the root down, such as "Canvas/GameBottom/Slot0", which is the form
        // Find takes.
        return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
    }

    /// <summary>
    /// Invokes the object's EventTrigger entries for that event (PointerEnter, PointerExit), or else
    /// the public method of that name on the first of its components that has it, as a Button's
    /// onClick does.
    /// </summary>
    static void Call(GameObject go, string name, string[] args)
    {
        // Takes this branch only when the name parses as an EventTriggerType and the object has an
        // EventTrigger. It returns even if no entry has that event.
        if (Enum.TryParse(name, out EventTriggerType eventID) && go.TryGetComponent(out EventTrigger trigger))
        {
            foreach (var entry in trigger.triggers.Where(e => e.eventID == eventID))
            {
                entry.callback.Invoke(new BaseEventData());
            }
            return;
        }
        // Components are searched in the order GetComponents returns them, and a method's
        // overloads in the order reflection lists them. The first that fits is invoked.
        foreach (var component in go.GetComponents<Component>())
        {
            foreach (var method in component.GetType().GetMethods().Where(m => m.Name == name))
            {
                var parameters = method.GetParameters();
                // Skips an overload with too few parameters, or one whose left-out parameter is a
                // required value type. For Foo(int a, string b) with one argument, b gets null;
                // for Foo(string a, int b), the overload is skipped.
                if (args.Length > parameters.Length || parameters.Skip(args.Length).Any(p => !p.IsOptional && p.ParameterType.IsValueType))
                {
                    continue;
                }
                // Enum parameters take the member's name, and others are converted in the
                // invariant culture. A conversion that fails throws here, so no later overload is
                // tried.
                object[] values = parameters.Select((p, i) => i >= args.Length ? (p.IsOptional ? p.DefaultValue : null)
                    : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i]) : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                // What the method itself throws arrives wrapped in a TargetInvocationException and
                // is logged by Run.
                method.Invoke(component, values);
                return;
            }
        }
        throw new ArgumentException($"no method {name} on {go.name}");
    }

    void Show(GameObject go)
    {
        // Objects under an inactive parent are marked too, since activeInHierarchy is checked.
        output.WriteLine($"{PathOf(go)}{(go.activeInHierarchy ? "" : " (inactive)")}:");
        foreach (var component in go.GetComponents<Component>())
        {
            var type = component.GetType();
            // Reads public instance fields and plain properties, leaving out the members declared
            // on Object and Component themselves. Members from Behaviour, such as enabled, are
            // still listed.
            var members = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>()
                .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0))
                .Where(m => m.DeclaringType != typeof(UnityEngine.Object) && m.DeclaringType != typeof(Component));
            foreach (var member in members)
            {
                try
                {
                    // Only a getter's own exception is wrapped and skipped. Anything else thrown
                    // here ends the listing and is reported by Run.
                    object value = member is FieldInfo field ? field.GetValue(component) : ((PropertyInfo)member).GetValue(component);
                    output.WriteLine($"  {type.Name}.{member.Name} = {Format(value)}");
                }
                catch (TargetInvocationException)
                {
                    // A property that cannot be read in this state shows nothing.
                }
            }
        }
    }

    /// <summary>
    /// Objects by name, lists and dictionaries by their items, the game's data classes by their
    /// fields.
    /// </summary>
    public static string Format(object value)
    {
        // Case order matters: a string is also IEnumerable and would print as "[h, i]", and a
        // dictionary is also IEnumerable and would lose its keys.
        switch (value)
        {
            case null:
                return "null";
            case string text:
                return text;
            case UnityEngine.Object obj:
                return obj.name;
            case IDictionary dictionary:
                return "{" + string.Join(", ", dictionary.Keys.Cast<object>().Select(k => Format(k) + ": " + Format(dictionary[k]))) + "}";
            case IEnumerable items:
                return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
        }
        var type = value.GetType();
        // Serializable classes, such as the game's property entries, print their public fields
        // recursively. Structs such as Vector3 fall through to their own ToString.
        if (type.IsClass && type.IsDefined(typeof(SerializableAttribute)))
        {
            return "{" + string.Join(", ", type.GetFields().Select(f => f.Name + ": " + Format(f.GetValue(value)))) + "}";
        }
        // The invariant culture writes 0.5f as "0.5" whatever the system locale.
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }
}
