// The example host: plays Unity's part for Dealer's Life. Arguments: NAME=value (stand-in settings, e.g.
// UNITY_PLATFORM=Android), Component.field=value (inspector values of the objects the scenes create, e.g.
// DatabaseManager.generateDatabase=true) and optionally the src/ folder. Then commands from standard input, one a line:
//   frame [n] | wait <seconds> | call [Object/Path/]<Component> <method> [args] | add <Component> [field=value ...] | show | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads Component.field and NAME=value arguments, boots the scenes and then runs one command per
/// line of standard input. Each command answers with a single "ok …" or "error …" line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Set by the Application.quitting handler and checked before each line is read. If a game
    /// method quits, the loop ends after the current command.
    /// </summary>
    private static bool quitRequested;

    public static int Main(string[] args)
    {
        string srcDir = null;
        foreach (string arg in args)
        {
            // A dot before the first '=' marks an inspector value.
            // "DatabaseManager.generateDatabase=true" becomes key
            // "DatabaseManager.generateDatabase" with value "true". "UNITY_PLATFORM=Android" has
            // no dot before '=', and "X=1.5" has its dot after it, so both go to Settings. An
            // argument without '=', or starting with it, is taken as the src folder, and the last
            // such argument wins.
            int eq = arg.IndexOf('=');
            if (eq > 0 && arg.IndexOf('.') > 0 && arg.IndexOf('.') < eq) Scenes.InspectorValues[arg.Substring(0, eq)] = arg.Substring(eq + 1);
            else if (eq > 0) Settings.Set(arg.Substring(0, eq), arg.Substring(eq + 1));
            else srcDir = Scenes.FindSrcDir(arg);
        }
        // The executable's folder and then the working directory are searched only if no argument
        // gave a folder that was found.
        srcDir = srcDir ?? Scenes.FindSrcDir(AppContext.BaseDirectory) ?? Scenes.FindSrcDir(Environment.CurrentDirectory);
        if (srcDir == null)
        {
            Console.Error.WriteLine("src/ folder not found: give it as an argument");
            // Exit code 2 means no folder was found; a normal end returns 0.
            return 2;
        }
        // Subscribed before Boot so that a quit during boot is also seen.
        Application.quitting += () => quitRequested = true;
        Scenes.Boot(srcDir);
        Console.WriteLine("ok scene " + SceneManager.GetActiveScene().name);

        string line;
        while (!quitRequested && (line = Console.ReadLine()) != null)
        {
            List<string> words = Split(line);
            // Blank lines and lines whose first word starts with '#' are skipped.
            if (words.Count == 0 || words[0].StartsWith("#")) continue;
            try
            {
                if (!Run(words)) break;
            }
            catch (Exception e)
            {
                // an exception of the game's method is logged as Unity logs it (ExceptionManager keeps it in DL_Errors.log)
                if (e is TargetInvocationException && e.InnerException != null) Debug.LogException(e = e.InnerException);
                // After unwrapping, the line shows the game method's own exception. Parse errors
                // and missing command words also land here, and the loop goes on.
                Console.WriteLine("error " + e.GetType().Name + ": " + e.Message);
            }
        }
        if (quitRequested) Console.WriteLine("ok application quit");
        return 0;
    }

    // Runs one command; false ends the program.
    private static bool Run(List<string> words)
    {
        switch (words[0])
        {
            case "frame":
                // Runs one frame when no count is given.
                EngineLoop.Frames(words.Count > 1 ? int.Parse(words[1]) : 1);
                // Time is printed with at most two decimals: 1.5 prints "1.5" and 2 prints "2".
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "ok time {0:0.##} scene {1}", Time.time, SceneManager.GetActiveScene().name));
                return true;
            case "wait":
                // Invariant culture, so "0.5" parses the same in every locale.
                EngineLoop.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "ok time {0:0.##} scene {1}", Time.time, SceneManager.GetActiveScene().name));
                return true;
            case "call":
                Console.WriteLine("ok " + Call(words[1], words[2], words.Skip(3).ToList()));
                return true;
            case "add":
                Console.WriteLine("ok added " + Add(words[1], words.Skip(2).ToList()).gameObject.name);
                return true;
            case "show":
                Show();
                return true;
            case "quit":
                Console.WriteLine("ok quit");
                return false;
            default:
                Console.WriteLine("error unknown command " + words[0] + " (frame [n], wait <s>, call <Component> <method> [args], add <Component> [field=value ...], show, quit)");
                return true;
        }
    }

    /// <summary>Calls the method (private too) of the live component of that type (created if there is none, as a scene would hold it).</summary>
    public static string Call(string typeName, string methodName, List<string> args)
    {
        // "Path/To/Object/Component": the component of that object (e.g. the animation event of one of several buttons)
        int slash = typeName.LastIndexOf('/');
        // When there is no slash, slash + 1 is 0 and the whole name is the type.
        Type type = FindType(typeName.Substring(slash + 1));
        // The type is known only at run time, so the generic FindObjectOfType<T> or
        // GetComponent<T> is built and invoked by reflection. With a path, GameObject.Find locates
        // the object first.
        Component target = slash < 0 ? (Component)typeof(UnityEngine.Object).GetMethod("FindObjectOfType").MakeGenericMethod(type).Invoke(null, null)
            : (Component)typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(type).Invoke(GameObject.Find(typeName.Substring(0, slash)), null);
        MethodInfo method = null;
        // Walks from the type up through its base types. DeclaredOnly on each level lets private
        // methods of base classes be found, and derived classes are checked first. A method
        // matches when the argument count lies between its required and total parameter counts.
        // For example, AuctionEventAdIsOK(bool byCloseButton = false) accepts 0 or 1 arguments.
        for (Type t = type; t != null && method == null; t = t.BaseType)
            method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => m.Name == methodName && args.Count <= m.GetParameters().Length
                    && args.Count >= m.GetParameters().Count(p => !p.IsOptional));
        if (method == null) throw new MissingMethodException(typeName + "." + methodName + " with " + args.Count + " argument(s)");
        ParameterInfo[] ps = method.GetParameters();
        // Each given argument is converted to its parameter's type, and missing trailing ones take
        // their declared defaults.
        object[] values = ps.Select((p, i) => i < args.Count ? Scenes.Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
        object result = method.Invoke(target, values);
        // Void methods answer "Type.Method"; others add " = value", or " = null".
        return typeName + "." + methodName + (method.ReturnType == typeof(void) ? "" : " = " + (result ?? "null"));
    }

    /// <summary>A new object with that component; the inspector fields are set before its Awake and Start run.</summary>
    public static Component Add(string typeName, List<string> fields)
    {
        // If a field is given twice, the later value wins.
        Dictionary<string, string> values = new Dictionary<string, string>();
        foreach (string field in fields)
        {
            int eq = field.IndexOf('=');
            // Rejects words without '=' and words that start with it.
            if (eq <= 0) throw new ArgumentException("field=value expected: " + field);
            values[field.Substring(0, eq)] = field.Substring(eq + 1);
        }
        return Scenes.Add(FindType(typeName), values);
    }

    /// <summary>The active scene, each active object with its components and texts, and the game in one line.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        // Only active root objects start a tree, and the roots are collected into a list before
        // printing begins.
        foreach (GameObject root in EngineLoop.AllObjects.Where(go => go.transform.parent == null && go.activeInHierarchy).ToList())
            ShowTree(root, 1);
        Console.WriteLine(GameLine());
    }

    public static string GameLine()
    {
        // Prints "game none" when there is no GameManager or it holds no game. Otherwise it prints
        // one line such as "game day 3 cash 500 phase … inventory 4", with " infinite" appended in
        // infinite mode.
        Game game = GameManager.Instance == null ? null : GameManager.Instance.Game;
        if (game == null) return "game none";
        return "game day " + game.Day + " cash " + game.Cash + " phase " + game.GamePhase + " reputation " + game.Reputation
            + " level " + game.Level + " inventory " + game.Shop.InventoryList.Count + (game.InfiniteMode ? " infinite" : "");
    }

    private static void ShowTree(GameObject go, int depth)
    {
        // Indents two spaces per level, so roots at depth 1 get two spaces.
        StringBuilder line = new StringBuilder(new string(' ', 2 * depth)).Append(go.name);
        List<string> names = new List<string>();
        // GetComponentsInChildren also returns descendants' components, so each loop keeps only
        // those on this object. Transform is left out of the list.
        foreach (Component c in go.GetComponentsInChildren<Component>())
            if (c.gameObject == go && !(c is Transform)) names.Add(c.GetType().Name);
        if (names.Count > 0) line.Append(" [").Append(string.Join(", ", names)).Append(']');
        foreach (Text text in go.GetComponentsInChildren<Text>())
            if (text.gameObject == go && !string.IsNullOrEmpty(text.text))
                line.Append(" \"").Append(Shorten(text.text)).Append('"');
        foreach (Selectable value in go.GetComponentsInChildren<Selectable>()) // the options' volumes and toggles, buttons turned off
        {
            // Slider values use two decimals; toggles show isOn.
            if (value.gameObject == go && (value is Slider || value is Toggle))
                line.Append(value is Slider ? string.Format(CultureInfo.InvariantCulture, " value {0:0.##}", ((Slider)value).value) : " isOn " + ((Toggle)value).isOn);
            if (value.gameObject == go && !value.interactable)
                line.Append(" not interactable");
        }
        Console.WriteLine(line);
        // Only direct children recurse, so each object prints once at its own depth.
        foreach (Transform child in go.GetComponentsInChildren<Transform>())
            if (child.parent == go.transform) ShowTree(child.gameObject, depth + 1);
    }

    private static string Shorten(string text)
    {
        // Newlines are escaped so an object stays on one output line. Texts longer than 160
        // characters are cut to 160 and end in "...".
        text = text.Replace("\n", "\\n");
        return text.Length > 160 ? text.Substring(0, 160) + "..." : text;
    }

    private static Type FindType(string name)
    {
        // Searches the game's assembly before the engine's, so a game type hides an engine type
        // with the same short name. Only Component types match, by short or full name.
        foreach (Assembly assembly in new[] { typeof(LevelManager).Assembly, typeof(GameObject).Assembly })
            foreach (Type t in assembly.GetTypes())
                if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
        throw new TypeLoadException("no component type " + name);
    }

    // Words separated by blanks; "double quotes" keep blanks inside one word.
    private static List<string> Split(string line)
    {
        // A quote toggles quoting and starts a word, so `""` yields an empty word and `ab"c d"`
        // yields "abc d". An unclosed quote runs to the end of the line, and the quote marks
        // themselves are dropped.
        List<string> words = new List<string>();
        StringBuilder word = null;
        bool quoted = false;
        foreach (char ch in line)
        {
            if (ch == '"') { quoted = !quoted; word = word ?? new StringBuilder(); }
            else if (char.IsWhiteSpace(ch) && !quoted) { if (word != null) words.Add(word.ToString()); word = null; }
            else (word = word ?? new StringBuilder()).Append(ch);
        }
        if (word != null) words.Add(word.ToString());
        return words;
    }
}
