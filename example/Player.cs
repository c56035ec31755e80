/*
 * Drives the game from text commands, with no screen. Start hooks scene building and prefab
 * dressing into the engine, builds the Title scene and runs a minute of game time. Run executes
 * one command line, applies any level it queued and runs another minute. The verbs click, toggle,
 * slide, drag and list act on live UI components found by object name plus an index among
 * same-named ones. Any other verb is invoked by reflection as a component method. LoadScene and
 * DressPrefab attach listeners, tags and scripts, so the scripts find the objects and handlers
 * they look up.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine player's part: builds each scene and prefab with what the scripts rely on and
/// can't find by name, runs the frames and turns a command line into the player's click.
/// </summary>
public static class Player
{
    /// <summary>
    /// Order sets the button names menuNN_word and the action sent. Indices 0 to 9 send i + 1, so
    /// walk sends 1 and special sends 10. endTurn at index 11 sends 11. status at index 10 gets no
    /// listener.
    /// </summary>
    static readonly string[] menu = { "walk", "flight", "charter", "shuttle", "base", "treat", "cure", "share", "moveOther", "special", "status", "endTurn" };

    public static void Start()
    {
        // Both hooks must be set before the first level loads, because LoadPendingLevel and
        // Instantiate call them.
        Engine.LoadScene = LoadScene;
        Engine.DressPrefab = DressPrefab;
        // Application.LoadLevel only queues the level; LoadPendingLevel builds it now, so the
        // first frame already starts its scripts.
        Application.LoadLevel("Title");
        Engine.LoadPendingLevel();
        // 600 frames of 0.1 s give 60 s of game time, enough for waits and fades to finish before
        // the first command.
        Frames();
    }

    /// <summary>Runs one command, then 60 seconds of game time at 0.1 s a frame.</summary>
    public static void Run(string line)
    {
        // Repeated spaces make no empty words. A blank line returns before any frames run.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            // Too few words throws IndexOutOfRangeException on args[0] or args[1]. A bad number
            // throws FormatException from float.Parse. Both are printed below, and the frames
            // still run.
            Command(words[0], words.Skip(1).ToArray());
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Print("can't read the arguments of " + line);
        }
        // A level queued by the command replaces the scene before the frames, so they run the new
        // scene's Start.
        Engine.LoadPendingLevel();
        Frames();
    }

    static void Frames()
    {
        for (int i = 0; i < 600; i++) Engine.Frame(0.1f);
    }

    static void Command(string verb, string[] args)
    {
        // k is the optional second word, or 0 when it is missing or not an integer. For example,
        // "click cur_move(Clone) 1" picks the second live cur_move(Clone) button, oldest first.
        int k = args.Length > 1 && int.TryParse(args[1], out int n) ? n : 0;
        if (verb == "click")
        {
            // ElementAtOrDefault gives null when k is past the end or negative, which prints
            // instead of throwing.
            var button = Live<Button>(args[0]).ElementAtOrDefault(k);
            // A disabled button is reported and its listeners are not run, as a real click on it
            // would do nothing.
            if (button == null) Print("no button " + args[0] + " " + k);
            else if (!button.interactable) Print(args[0] + " is not interactable");
            else button.onClick.Invoke();
        }
        else if (verb == "toggle")
        {
            // Flipping isOn runs the onValueChanged listeners, as the Toggle setter does on any
            // change.
            var toggle = Live<Toggle>(args[0]).ElementAtOrDefault(k);
            if (toggle == null) Print("no toggle " + args[0] + " " + k);
            else toggle.isOn = !toggle.isOn;
        }
        else if (verb == "slide")
        {
            // Only the first slider of that name is used, because the second word is the value,
            // not an index.
            var slider = Live<Slider>(args[0]).FirstOrDefault();
            if (slider == null) Print("no slider " + args[0]);
            else slider.value = float.Parse(args[1], CultureInfo.InvariantCulture);
        }
        else if (verb == "drag")
        {
            var target = Live<Transform>(args[0]).FirstOrDefault();
            if (target == null)
            {
                Print("no object " + args[0]);
                return;
            }
            // The mouse position is set before OnMouseDrag runs, so a drag handler that reads
            // Input.mousePosition sees the two numbers given.
            Input.mousePosition = new Vector3(float.Parse(args[1], CultureInfo.InvariantCulture), float.Parse(args[2], CultureInfo.InvariantCulture), 0);
            foreach (var c in Engine.Components.Where(c => c.gameObject == target.gameObject))
            {
                // Every component on the object is tried, including private methods; components
                // without OnMouseDrag are skipped by the null check.
                c.GetType().GetMethod("OnMouseDrag", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, null);
            }
            Print(args[0] + " " + target.position);
        }
        else if (verb == "list")
        {
            // Lists each active button or toggle that has listeners, with the index that click or
            // toggle would take for it.
            foreach (var c in Engine.Components.Where(c => c.gameObject.activeInHierarchy))
            {
                if ((c as Button)?.onClick.listenerCount > 0 || (c as Toggle)?.onValueChanged.listenerCount > 0)
                {
                    string name = c.gameObject.name;
                    // The index counts only components of the same type and name that are active,
                    // in Components order, the same order Live uses.
                    int index = Engine.Components.Where(o => o.GetType() == c.GetType() && o.gameObject.name == name && o.gameObject.activeInHierarchy).ToList().IndexOf(c);
                    Print(name + " " + index + " " + c.transform.position);
                }
            }
        }
        else
        {
            Call(verb, args);
        }
    }

    /// <summary>[Type.]method args: the public method on the newest live component (of that type) that has it.</summary>
    static void Call(string verb, string[] args)
    {
        // Everything before the last dot is a type name. "CloseDialog.closeDialog 0" gives type
        // CloseDialog and method closeDialog; a verb with no dot matches any type.
        string type = verb.Contains('.') ? verb.Substring(0, verb.LastIndexOf('.')) : null;
        string method = verb.Substring(verb.LastIndexOf('.') + 1);
        // Reverse makes the newest component win when several have the method. The type must match
        // the exact class name, not a base class.
        foreach (var c in Engine.Components.Reverse().Where(c => type == null || c.GetType().Name == type))
        {
            // Only public methods are searched, matched by name and argument count; the first
            // overload with that count is taken.
            var m = c.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            if (m == null) continue;
            try
            {
                // Each word is converted to its parameter's type with the invariant culture, so
                // "0" becomes the int 0.
                m.Invoke(c, m.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            }
            catch (Exception e)
            {
                // Reflection wraps the method's own exception, so the inner one is printed. A
                // failed conversion has no inner exception and prints itself.
                Print("exception " + (e.InnerException ?? e).GetType().Name + ": " + (e.InnerException ?? e).Message);
            }
            // Only the first matching component is called, even when the call throws.
            return;
        }
        Print("unknown command or method " + verb);
    }

    /// <summary>
    /// Results keep Engine.Components order, oldest first, which is what the index words of click,
    /// toggle and list refer to.
    /// </summary>
    static T[] Live<T>(string name) where T : Component
    {
        return Engine.Components.OfType<T>().Where(c => c.gameObject.name == name && c.gameObject.activeInHierarchy).ToArray();
    }

    static void Print(string line) => Engine.Out.WriteLine(line);

    static void LoadScene(string scene)
    {
        if (scene == "Title")
        {
            var title = new GameObject("Title").AddComponent<TitleScrpit>();
            // Only what the scripts reach by name is built; a scene name not listed here builds
            // nothing.
            new GameObject("Button_load").AddComponent<Button>().onClick.AddListener(title.onClickLoadButton);
        }
        else if (scene == "Start")
        {
            var start = new GameObject("Start").AddComponent<StartScrpit>();
            new GameObject("Button_start").AddComponent<Button>().onClick.AddListener(start.onClickStartButton);
            for (int i = 0; i < 5; i++)
            {
                // Each listener needs its own copy of the loop index. Without it every toggle
                // would pass 5.
                int job = i;
                var toggle = new GameObject("Toggle_job" + i).AddComponent<Toggle>();
                // The toggle's new value is ignored, so both switching on and switching off call
                // onClickJobButton with the job.
                toggle.onValueChanged.AddListener((bool on) => start.onClickJobButton(job));
                // Find makes the Image_off child when it is missing, which gives ToggleImage a
                // graphic to switch.
                toggle.gameObject.AddComponent<ToggleImage>().offGraphic = toggle.transform.Find("Image_off").GetComponent<Image>();
            }
        }
        else if (scene == "Main")
        {
            var main = new GameObject("Main").AddComponent<mainScript>();
            for (int i = 0; i < menu.Length; i++)
            {
                // With i = 10 this is 11, but status adds no listener below, so only endTurn sends
                // 11.
                int action = i < 10 ? i + 1 : 11;
                var button = new GameObject("menu" + i.ToString("00") + "_" + menu[i]).AddComponent<Button>();
                button.gameObject.tag = "menuButton";
                if (menu[i] != "status") button.onClick.AddListener(() => main.onClickButton(action));
            }
            var moves = new GameObject("Panel_moveButton").transform;
            // Buttons mo_move1 to mo_move5 send 1, 2, 3, 4 and 12; for example, mo_move5 calls
            // onClickButtonMoveOther(12).
            int[] moveTypes = { 1, 2, 3, 4, 12 };
            for (int i = 0; i < moveTypes.Length; i++)
            {
                int move = moveTypes[i];
                moves.Find("mo_move" + (i + 1)).GetComponent<Button>().onClick.AddListener(() => main.onClickButtonMoveOther(move));
            }
        }
    }

    /// <summary>
    /// Instantiate passes the original's name, so cases match names without "(Clone)".
    /// </summary>
    static void DressPrefab(string prefab, GameObject clone)
    {
        switch (prefab)
        {
            case "Panel_dialog":
            case "Panel_YesNo":
            case "Panel_End":
                clone.tag = "Dialog";
                clone.AddComponent<CloseDialog>();
                break;
            // The four virus buttons start disabled; the script must enable the colours it offers,
            // and each button closes the dialog with its index.
            case "Panel_VirSelect":
                clone.tag = "Dialog";
                var choice = clone.AddComponent<CloseDialog>();
                for (int i = 0; i < 4; i++)
                {
                    int colour = i;
                    var virus = clone.transform.Find("virButton" + i).GetComponent<Button>();
                    virus.interactable = false;
                    virus.onClick.AddListener(() => choice.closeDialog(colour));
                }
                break;
            case "Panel_cardSelect":
                clone.tag = "Dialog";
                var close = clone.AddComponent<CloseDialog>();
                // The confirm button starts disabled, so the card choice must enable it before it
                // can close the dialog with 0.
                var ok = clone.transform.Find("csButton").GetComponent<Button>();
                ok.interactable = false;
                ok.onClick.AddListener(() => close.closeDialog(0));
                break;
            case "Panel_cardButton":
            case "Panel_jobButton":
            case "Panel_spCard":
                clone.tag = "Dialog";
                break;
            // The system panel gets CloseDialog but no Dialog tag.
            case "Panel_system":
                clone.AddComponent<SystemMenu>();
                clone.AddComponent<CloseDialog>();
                break;
            case "Panel_INST":
                clone.AddComponent<Tutorial>();
                clone.AddComponent<MouseDrag>();
                break;
            case "pturn":
            case "vturn":
            case "epiturn":
            case "oturn":
                clone.AddComponent<Fadeout>();
                break;
            case "cur_move":
            case "Button_back":
                clone.tag = "TownSelect";
                break;
            case "chgButton1":
            case "chgButton2":
            case "vCards":
                clone.tag = "cardButton";
                break;
            case "Toggle_card":
                clone.tag = "Toggle";
                break;
            case "base":
                clone.tag = "Base";
                break;
            default:
                // Unlisted names are still tagged by shape. Names starting "pcards_" become Pcard,
                // and four-character names with 'v' first and '_' third become Virus.
                if (prefab.StartsWith("pcards_")) clone.tag = "Pcard";
                if (prefab.Length == 4 && prefab[0] == 'v' && prefab[2] == '_') clone.tag = "Virus";
                break;
        }
    }
}
