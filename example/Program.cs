// The example: plays the engine's part. It builds the scene, runs one frame, then reads commands,
// one a line, to the end of standard input (see README).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Every frame the example runs is given this fixed step of a 60 Hz frame, the first one after
    /// Build and each one of a wait alike.
    /// </summary>
    const float FrameLength = 1.0f / 60.0f;

    public static void Main()
    {
        Scene.Build();
        Engine.Frame(FrameLength);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries lets runs of spaces split cleanly, and a blank line gives an
            // empty array, which Run skips.
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
    }

    static void Run(string[] words)
    {
        if (words.Length == 0)
            return;
        switch (words[0])
        {
        case "wait":
            // The invariant culture reads "0.5" the same under any system locale.
            float seconds = float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
            // Seconds round to whole frames, at least one: "wait 0.5" gives 0.5 / (1/60) = 30
            // frames, "wait 0.01" rounds 0.6 up to 1, and "wait 0" still runs one frame.
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameLength));
            for (int i = 0; i < frames; i++)
                Engine.Frame(FrameLength);
            break;
        case "tap": Engine.PressMouse(0); break;
        // The key's name must match a KeyCode member exactly, as in "key Space", since this
        // Enum.Parse is case-sensitive.
        case "key": Engine.PressKey(Enum.Parse<KeyCode>(words[1])); break;
        case "click": Click(words[1], words[2], words.Skip(3).ToArray()); break;
        case "show": Show(); break;
        default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    /// <summary>What a button's OnClick does: calls the public method on the named object or one of its components.</summary>
    static void Click(string objectName, string methodName, string[] args)
    {
        // Resources.FindObjectsOfTypeAll also returns inactive objects, so objects on hidden
        // panels can be clicked; where names repeat, the first match found is used.
        Transform found = ((Transform[])Resources.FindObjectsOfTypeAll(typeof(Transform))).FirstOrDefault(t => t.gameObject.name == objectName);
        if (found == null)
        {
            Console.WriteLine("no object named " + objectName);
            return;
        }
        // The GameObject itself is tried before its components, so a method such as SetActive on
        // it wins over a component method with the same name and argument count.
        foreach (object target in new object[] { found.gameObject }.Concat(found.gameObject.GetComponents<Component>()))
        {
            // Methods match by name and argument count only; GetMethods lists public instance and
            // static methods, inherited ones included, and the first listed match is taken.
            MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                // Convert.ChangeType turns each word into its parameter's type using the current
                // culture, unlike the invariant parse of wait.
                object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType)).ToArray();
                // DoNotWrapExceptions lets an exception from the called method come out as itself
                // rather than inside a TargetInvocationException.
                object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, values, null);
                // A null return value prints as an empty line.
                if (method.ReturnType != typeof(void))
                    Console.WriteLine(result);
                return;
            }
        }
        Console.WriteLine("no method " + methodName + " with " + args.Length + " argument(s) on " + objectName);
    }

    /// <summary>A line for each object active in the hierarchy that draws: path, text or sprite, position, scale.</summary>
    static void Show()
    {
        foreach (Component drawn in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            string what;
            if (drawn is UnityEngine.UI.Text text)
                what = "\"" + text.text + "\"";
            else if (drawn is UnityEngine.UI.Image image)
                what = image.sprite == null ? "-" : image.sprite.name;
            else if (drawn is SpriteRenderer renderer)
                what = renderer.sprite == null ? "-" : renderer.sprite.name;
            else
                continue;
            // The [disabled] mark looks only at a Button on the drawing object itself.
            UnityEngine.UI.Button button = drawn.GetComponent<UnityEngine.UI.Button>();
            if (button != null && !button.interactable)
                what += " [disabled]";
            Console.WriteLine(Path(drawn.transform) + ": " + what + " at " + drawn.transform.position + " scale " + drawn.transform.localScale);
        }
    }

    static string Path(Transform transform)
    {
        // Names join from the root down, for example "Canvas/MenuPanel/TitleLogo".
        return transform.parent == null ? transform.gameObject.name : Path(transform.parent) + "/" + transform.gameObject.name;
    }
}
