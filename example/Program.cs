/*
 * Drives the game from text input. Main opens the first scene, then hands each input line to
 * Commands.Run until the input ends or Engine reports a quit. Run picks a command by its first
 * word. A dotted first word goes to Press, which finds the type by reflection in Engine's
 * assembly, converts the remaining words through Value, calls the method or sets the field on a
 * live component, and then runs one frame. Look prints the active UI, each entry under its
 * slash-joined hierarchy path.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part on a console. Each typed line is one thing a player or the
/// engine does; the end of input quits.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Open();
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            // With redirected input the typed line never appears on screen, so it is echoed with a
            // "> " mark before the output it causes.
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            Commands.Run(line);
        }
        // Input can end without a quit command. Quitting here, guarded by HasQuit, means
        // Engine.Quit runs once either way.
        if (!Engine.HasQuit) Engine.Quit();
    }
}

public static class Commands
{
    /// <summary>
    /// "Type.method args" presses the button bound to that method on the first live component of
    /// that type (or sets that public field); "wait seconds", "look", "load scene" and "quit".
    /// </summary>
    public static void Run(string line)
    {
        // RemoveEmptyEntries lets words be separated by several spaces. A blank line gives no
        // words and is ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        if (words[0] == "wait")
        {
            // The invariant culture makes "0.5" read the same whatever the machine's locale.
            if (float.TryParse(words[1], CultureInfo.InvariantCulture, out float seconds)) Engine.Run(seconds);
            else Console.WriteLine("not a value: " + words[1]);
        }
        else if (words[0] == "look") Look();
        else if (words[0] == "quit") Engine.Quit();
        else if (words[0] == "load")
        {
            // A whole number is taken as a build index, so "load 1" opens GamePlay by the order of
            // Scenes.Build. Anything else is taken as a scene name. One frame then runs so the
            // scene is loaded and built before the next command.
            if (int.TryParse(words[1], out int index)) SceneManager.LoadScene(index);
            else SceneManager.LoadScene(words[1]);
            Engine.Frame();
        }
        else if (words[0].Contains('.'))
        {
            // Splitting at the last dot keeps everything before it as the type name. For example,
            // "GameController.OpenMenu Settings" gives type GameController, member OpenMenu and
            // the argument list ["Settings"].
            int dot = words[0].LastIndexOf('.');
            Press(words[0].Substring(0, dot), words[0].Substring(dot + 1), words.Skip(1).ToArray());
            // One frame runs after each press, so whatever the call started shows before the next
            // command.
            Engine.Frame();
        }
        else Console.WriteLine("unknown command: " + line);
    }

    static void Press(string typeName, string member, string[] args)
    {
        // Types are matched by simple name only, within the assembly that defines Engine. If two
        // types share a name, the first one found wins.
        Type type = typeof(Engine).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
        if (type == null)
        {
            Console.WriteLine("no such type: " + typeName);
            return;
        }
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
        MethodInfo[] methods = type.GetMethods(flags);
        // A method whose parameter count equals the number of words is preferred. Failing that, a
        // method taking a single string gets all the words joined, so "GameController.OpenMenu Gun
        // Store" passes "Gun Store".
        MethodInfo method = methods.FirstOrDefault(m => m.Name == member && m.GetParameters().Length == args.Length)
            ?? methods.FirstOrDefault(m => m.Name == member && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
        FieldInfo field = type.GetField(member, flags);
        // A field is used only when no method matched and exactly one value word was given.
        if (method == null && (field == null || args.Length != 1))
        {
            Console.WriteLine("no such button or field: " + typeName + "." + member);
            return;
        }
        // Static members need no target; Invoke and SetValue are given null for them.
        bool isStatic = method != null ? method.IsStatic : field.IsStatic;
        // A button may be bound to a component whose own object is hidden, as the store's notices are.
        UnityEngine.Object target = isStatic ? null : UnityEngine.Object.FindObjectOfType(type)
            ?? Engine.Objects.SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType);
        if (!isStatic && target == null)
        {
            Console.WriteLine("no " + typeName + " in the scene");
            return;
        }
        try
        {
            // Each word is converted to the field's or parameter's type by Value, and a conversion
            // failure lands in the first catch.
            if (method == null) field.SetValue(target, Value(args[0], field.FieldType));
            else
            {
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = parameters.Length == args.Length
                    ? args.Select((a, i) => Value(a, parameters[i].ParameterType)).ToArray()
                    : new object[] { string.Join(" ", args) };
                object answer = method.Invoke(target, values);
                // A non-void result is printed in invariant form, and a null result prints an
                // empty line.
                if (method.ReturnType != typeof(void)) Console.WriteLine(Convert.ToString(answer, CultureInfo.InvariantCulture));
            }
        }
        catch (Exception e) when (e is FormatException or OverflowException or InvalidCastException or ArgumentException)
        {
            Console.WriteLine("not a value: " + string.Join(" ", args));
        }
        catch (TargetInvocationException e)
        {
            // An exception thrown inside the called game code arrives wrapped. It is counted in
            // Engine.Exceptions, the inner exception is printed, and the command loop goes on.
            Engine.Exceptions++;
            Console.WriteLine(e.InnerException);
        }
    }

    static object Value(string text, Type type)
    {
        // Enum.Parse takes a member name such as Cash, case-sensitive here, and throws
        // ArgumentException for an unknown one, which Press reports as not a value.
        if (type.IsEnum) return Enum.Parse(type, text);
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints what is on screen: each active text, image, button and toggle.</summary>
    public static void Look()
    {
        // ToArray takes a snapshot of the active objects before anything is printed.
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy).ToArray())
        {
            string path = g.name;
            // Walking up the parents builds a path such as "Canvas/MissionCard/Gold".
            for (Transform t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            foreach (Component c in g.GetComponents<Component>())
            {
                // A button's own Image is skipped as an image entry; its sprite name is printed on
                // the button's line instead, so each button shows once.
                if (c is Text text && text.enabled) Console.WriteLine(path + ": \"" + text.text + "\"");
                else if (c is Image image && image.enabled && !g.GetComponent<Button>())
                    Console.WriteLine(path + ": image " + (image.sprite ? image.sprite.name : "-") + " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
                else if (c is Button button) Console.WriteLine(path + ": button" + (button.interactable ? "" : " (disabled)") + (button.GetComponent<Image>().sprite ? " " + button.GetComponent<Image>().sprite.name : ""));
                else if (c is Toggle toggle) Console.WriteLine(path + ": toggle " + (toggle.isOn ? "on" : "off"));
            }
        }
    }
}
