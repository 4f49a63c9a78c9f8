/*
 * Drives the registered scenes from standard input. Main reads one line at a time, and Play maps
 * its first word to a Host input call, a message sent to objects named by the later words, or a
 * printout. Objects are looked up with Host.Find, which sees only in-scene objects, so a prefab
 * cannot be named. Show and Format print state by reading public fields and properties through
 * reflection.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the host's part: loads the start menu, then plays typed commands, one a line, until the
/// input ends. Every command but wait runs one frame after it.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("start_menu");
        // Host.Frame runs Start and Update first and builds a pending scene only at the very end
        // of the frame.
        Host.Frame();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            // Repeated spaces give no empty words. A blank line has no words, so it is skipped
            // without a message.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && !Play(words))
            {
                Console.WriteLine("unknown command or name: " + line);
            }
        }
    }

    static bool Play(string[] words)
    {
        // Both lookups happen before the switch. A name that matches nothing leaves null, so the
        // guarded cases fall through to default.
        GameObject target = words.Length > 1 ? Host.Find(words[1]) : null;
        GameObject other = words.Length > 2 ? Host.Find(words[2]) : null;
        switch (words[0])
        {
            // A number that fails to parse also falls to default. For example, wait 1 runs
            // Math.Round(1 / 0.02) = 50 frames and adds no frame of its own.
            case "wait" when words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Host.Run(seconds);
                return true;
            case "press" when words.Length > 1:
                Host.Press(words[1]);
                break;
            case "up": case "down": case "left": case "right":
                Host.Navigate(words[0]);
                break;
            case "submit":
                Host.Submit();
                break;
            case "click" when target:
                Host.Click(target);
                break;
            case "enter" when target && other:
                target.SendMessage("OnTriggerEnter", other.GetComponent<Collider>());
                break;
            case "exit" when target && other:
                target.SendMessage("OnTriggerExit", other.GetComponent<Collider>());
                break;
            case "send" when target && words.Length > 2:
                // The fourth word becomes true only when it is exactly true. Any other fourth word
                // gives false, and null is sent when there is no fourth word.
                target.SendMessage(words[2], words.Length > 3 ? words[3] == "true" : null);
                break;
            case "show" when target:
                Show(target, "");
                Console.WriteLine("selected: " + Format(EventSystem.current ? EventSystem.current.currentSelectedGameObject : null));
                break;
            default:
                return false;
        }
        Host.Frame();
        return true;
    }

    /// <summary>
    /// Prints the object and its children, with each component's public state.
    /// </summary>
    static void Show(GameObject gameObject, string indent)
    {
        Console.WriteLine(indent + gameObject.name + (gameObject.activeSelf ? "" : " (inactive)") + " at " + gameObject.transform.position + " turned " + gameObject.transform.localEulerAngles);
        foreach (Component component in gameObject.GetComponents<Component>())
        {
            var members = component.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object))
                .Select(m => m is FieldInfo f ? f.Name + " " + Format(f.GetValue(component)) : m is PropertyInfo p ? p.Name + " " + Format(p.GetValue(component)) : null)
                .Where(m => m != null);
            Console.WriteLine(indent + "  " + component.GetType().Name + ": " + string.Join(", ", members));
        }
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            Show(gameObject.transform.GetChild(i).gameObject, indent + "    ");
        }
    }

    static string Format(object value)
    {
        // Materials skip this name-only branch so that their ToString, with name, floats and
        // colour, is printed. Other engine objects print their name, or none when they test false.
        if (value is UnityEngine.Object obj && !(value is Material)) return obj ? obj.name : "none";
        if (value == null || value is string || value.GetType().IsValueType || value is Material) return "" + value;
        // Strings are caught above because they are also IEnumerable. Each element is formatted
        // recursively, so rotations prints as three bracketed vectors.
        if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        return JsonUtility.ToJson(value);
    }
}
