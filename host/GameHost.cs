/*
 * Starts the game and simulates a player for a host that runs without a device. Start resets the
 * engine, loads saved preferences, registers the scene builders and opens the menu. The caller
 * then calls Frame once per frame and Execute once per typed line. A swipe is queued as one mouse
 * event per frame and a wait as time left to run, and Busy stays true until both are used up.
 * Buttons and panels are found by walking the visible objects from Engine.Roots, which is also how
 * the screen command prints what is shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part for the scripts: opens the menu, runs the frames and turns typed commands into a player's input.
/// </summary>
public class GameHost
{
    /// <summary>
    /// One entry per coming frame of simulated mouse input: true holds the button down at the next
    /// x position, and false releases it.
    /// </summary>
    readonly Queue<bool> m_Drag = new Queue<bool>();
    /// <summary>
    /// Distance the simulated pointer moves on each pressed frame: positive for right, negative for
    /// left.
    /// </summary>
    float m_DragDirection;
    float m_DragX;
    /// <summary>
    /// Seconds left of the last wait command. Frame lowers it by each frame's time, and Busy holds
    /// while it is above zero.
    /// </summary>
    float m_Wait;

    public bool Quit;

    /// <summary>
    /// Callers hold back the next command while this is true, so a swipe or a wait finishes before
    /// anything else runs.
    /// </summary>
    public bool Busy { get { return m_Drag.Count > 0 || m_Wait > 0; } }

    /// <summary>
    /// The engine is reset before preferences and scenes are set up. Scenes are registered before
    /// "Menu" is loaded by that name, and the focus message is sent once the menu's objects exist
    /// so they receive it.
    /// </summary>
    public static GameHost Start(string prefsFile)
    {
        Engine.Reset();
        if (prefsFile != null)
            PlayerPrefs.Load(prefsFile);
        Scenes.Register();
        Engine.LoadScene("Menu");
        WP8NativePreviewBackButton.Create();
        Engine.SendToAll("OnApplicationFocus", true);
        return new GameHost();
    }

    /// <summary>
    /// Feeds at most one queued mouse event before the engine step, so a swipe is spread over as
    /// many frames as it has entries.
    /// </summary>
    public void Frame(float deltaTime)
    {
        if (m_Drag.Count > 0)
        {
            bool down = m_Drag.Dequeue();
            // The x position only moves on pressed frames, so the release happens where the last
            // press was.
            m_DragX += down ? m_DragDirection : 0;
            Input.SetMouse(down, new Vector3(m_DragX, Screen.height / 2, 0));
        }
        Engine.Step(deltaTime);
        m_Wait -= deltaTime;
    }

    /// <summary>
    /// Runs frames of a thirtieth of a second, as many as the given time holds.
    /// </summary>
    public void Run(float seconds)
    {
        // Stepping by a thirtieth, Run(1) gives about thirty frames. The loop keeps going past the
        // given time while a swipe or wait is pending.
        for (float t = 0; t < seconds || Busy; t += 1f / 30)
            Frame(1f / 30);
    }

    public void Execute(string line)
    {
        // Splits at the first space only, so "click Play Offline" gives the command "click" and
        // the argument "Play Offline". An empty line gives the command "", which does nothing.
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "":
                break;
            case "screen":
                PrintScreen();
                break;
            case "click":
                Button button = FindVisible<Button>(argument);
                if (button == null)
                    Say("no active button \"" + argument + "\"");
                else
                    Press(button.onClick.Invoke);
                break;
            case "gui":
                // The last frame's GUI entries are matched by prefix, so an entry is found when it
                // begins with button "LABEL".
                if (!new List<string>(Engine.LastFrameGui).Exists(g => g.StartsWith("button \"" + argument + "\"")))
                    Say("no GUI button \"" + argument + "\"");
                else
                    Engine.ClickGuiButton(argument);
                break;
            case "swipe":
                if (argument != "left" && argument != "right")
                {
                    Say("swipe left or swipe right");
                    break;
                }
                // For a right swipe, x starts 120 left of the centre. The four pressed frames then
                // put it at the centre, +120, +240 and +360, and the release stays at +360.
                m_DragDirection = argument == "right" ? 120 : -120;
                m_DragX = Screen.width / 2 - m_DragDirection;
                m_Drag.Enqueue(true);
                m_Drag.Enqueue(true);
                m_Drag.Enqueue(true);
                m_Drag.Enqueue(true);
                m_Drag.Enqueue(false);
                break;
            case "key":
                if (argument == "escape")
                    Input.PressKey(KeyCode.Escape);
                else if (argument == "space")
                    Input.PressKey(KeyCode.Space);
                else
                    Say("key escape or key space");
                break;
            case "focus":
                if (argument != "on" && argument != "off")
                    Say("focus on or focus off");
                else
                    Press(() => Engine.SendToAll("OnApplicationFocus", argument == "on"));
                break;
            case "account":
                GooglePlayServer.DeviceAccount = argument;
                Say("this device's Google account is now " + argument);
                break;
            case "load":
                // The name is checked against the engine's scene list first, so an unknown name is
                // reported instead of being passed to LoadLevel.
                if (Engine.SceneIndex(argument) < 0)
                    Say("no scene \"" + argument + "\"");
                else
                    Application.LoadLevel(argument);
                break;
            case "wait":
                float seconds;
                // Parsed with the invariant culture, so "0.5" reads as half a second whatever the
                // machine's locale. A new wait replaces any time left rather than adding to it.
                if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    m_Wait = seconds;
                else
                    Say("wait SECONDS");
                break;
            case "scroll":
                Scroll(argument);
                break;
            case "quit":
                Quit = true;
                break;
            default:
                Say("unknown command \"" + words[0] + "\": screen, click LABEL, gui LABEL, swipe left|right, key escape|space, focus off|on, account NAME, load SCENE, wait SECONDS, scroll PANEL POSITION, quit");
                break;
        }
    }

    void Scroll(string argument)
    {
        // The position is the text after the last space and the panel is everything before it.
        // "scroll Side Panel 0.25" therefore gives the panel "Side Panel" at 0.25, and a panel
        // name may contain spaces.
        int space = argument.LastIndexOf(' ');
        float position;
        if (space < 0 || !float.TryParse(argument.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out position))
        {
            Say("scroll PANEL POSITION");
            return;
        }
        string panel = argument.Substring(0, space);
        PanelSnapperVertical vertical = FindVisible<PanelSnapperVertical>(panel);
        PanelSnapperHorizontal horizontal = FindVisible<PanelSnapperHorizontal>(panel);
        // A vertical snapper is used when one matches; the horizontal one is tried only otherwise.
        if (vertical != null)
        {
            Press(vertical.MoveToFront);
            vertical.m_ScrollRect.verticalNormalizedPosition = position;
            Press(vertical.Snap);
        }
        else if (horizontal != null)
        {
            Press(horizontal.MoveToFront);
            horizontal.m_ScrollRect.horizontalNormalizedPosition = position;
            Press(horizontal.Snap);
        }
        else
        {
            Say("no side panel \"" + panel + "\"");
        }
    }

    /// <summary>
    /// Exceptions from game code are passed to Engine.Report rather than thrown, so one failing
    /// handler does not end the host's loop.
    /// </summary>
    static void Press(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Engine.Report(e);
        }
    }

    static void Say(string text)
    {
        Engine.Print("> " + text);
    }

    /// <summary>
    /// An object counts as hidden when it is inactive, when its x scale is zero, or when its
    /// CanvasGroup alpha is zero or less.
    /// </summary>
    static bool Visible(GameObject go)
    {
        CanvasGroup group = go.GetComponent<CanvasGroup>();
        return go.activeSelf && go.transform.localScale.x != 0 && (group == null || group.alpha > 0);
    }

    /// <summary>
    /// The first visible object, in the order the screen lists them, named LABEL or whose path ends with it.
    /// </summary>
    public static T FindVisible<T>(string label) where T : Component
    {
        // Searches the roots in the order Engine.Roots gives them and returns the first match.
        foreach (GameObject root in Engine.Roots())
        {
            T found = FindVisible<T>(root, root.name, label);
            if (found != null)
                return found;
        }
        return null;
    }

    /// <summary>
    /// Walks depth first, parent before children. An object that is not visible hides its whole
    /// subtree.
    /// </summary>
    static T FindVisible<T>(GameObject go, string path, string label) where T : Component
    {
        if (!Visible(go))
            return null;
        T component = go.GetComponent<T>();
        // The label matches the object's name, or whole trailing segments of its path.
        // "Buttons/Menu" matches "End Panel/Buttons/Menu", but "uttons/Menu" does not. The added
        // leading slash lets a full path from the root match too.
        if (component != null && (go.name == label || ("/" + path).EndsWith("/" + label)))
            return component;
        foreach (Transform child in go.transform)
        {
            T found = FindVisible<T>(child.gameObject, path + "/" + child.name, label);
            if (found != null)
                return found;
        }
        return null;
    }

    static void PrintScreen()
    {
        // The output is a header with the loaded scene's name, then one line per described object,
        // then the last frame's GUI entries.
        StringBuilder screen = new StringBuilder("== " + Application.loadedLevelName + " ==\n");
        foreach (GameObject root in Engine.Roots())
            Describe(root, root.name, screen);
        foreach (string gui in Engine.LastFrameGui)
            screen.Append("GUI ").Append(gui).Append('\n');
        Engine.Print(screen.ToString().TrimEnd());
    }

    static void Describe(GameObject go, string path, StringBuilder screen)
    {
        if (!Visible(go))
            return;
        List<string> details = new List<string>();
        Text text = go.GetComponent<Text>();
        if (text != null)
            details.Add("\"" + text.text + "\"");
        Image image = go.GetComponent<Image>();
        if (image != null)
            details.Add(image.sprite != null ? "picture: " + image.sprite.name : "colour " + image.color);
        if (go.GetComponent<Button>() != null)
            details.Add("[button]");
        // The position is listed only for objects with an Image that are off the parent's origin.
        if (image != null && go.transform.localPosition.x + go.transform.localPosition.y != 0)
            details.Add("at " + go.transform.localPosition);
        if (go.transform.localEulerAngles.z != 0)
            details.Add("turned " + go.transform.localEulerAngles.z.ToString("0") + " degrees");

        List<string> leaves = new List<string>();
        // True when there are children and none of them has children, a Graphic or a Button. Such
        // children are then listed by name on this line, hidden ones left out, instead of each
        // getting a line of its own.
        bool onlyLeaves = go.transform.childCount > 0;
        foreach (Transform child in go.transform)
        {
            if (child.childCount > 0 || child.GetComponent<Graphic>() != null || child.GetComponent<Button>() != null)
                onlyLeaves = false;
            else if (Visible(child.gameObject))
                leaves.Add(child.name);
        }
        if (onlyLeaves)
            details.Add("shows " + string.Join(", ", leaves));
        // An object with nothing to report prints no line, but its children are still described
        // below it.
        if (details.Count > 0)
            screen.Append(path).Append(": ").Append(string.Join(" ", details)).Append('\n');
        if (onlyLeaves)
            return;
        foreach (Transform child in go.transform)
            Describe(child.gameObject, path + "/" + child.name, screen);
    }
}
