// The start: does Unity's part for the game's scripts. It builds the objects the first scene keeps
// for good, loads the menu, then turns each line of standard input into a tap, a typed value, a
// key press or a wait, and prints the screen after each.
using System;
using System.Linq;
using System.Text;
using System.Threading;
using Assets.Scripts;
using UnityEngine;

public static class Host
{
    public static void Main()
    {
        Console.WriteLine(Start());
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>Builds the kept objects and the menu, runs a game second and returns the screen.</summary>
    public static string Start()
    {
        Scenes.Register();
        Scenes.BuildFirstScene();
        UnityEngine.SceneManagement.SceneManager.LoadScene(Constants.SCENE_MENU);
        Run(1);
        return Screen();
    }

    /// <summary>Runs one command (click NAME [N], set NAME VALUE, back, wait SECONDS), then a game second.</summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', 3);
        try
        {
            Execute(words, line);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        Run(1);
        return Screen();
    }

    // As in Unity, a handler's exception is logged and the game goes on.
    static void Execute(string[] words, string line)
    {
        switch (words[0])
        {
            case "click":
                Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                break;
            case "set":
                Set(words[1], words.Length > 2 ? words[2] : "");
                break;
            case "back":
                Engine.PressKey(KeyCode.Escape);
                break;
            case "wait":
                Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            default:
                Console.Error.WriteLine("Unknown command: " + line);
                break;
        }
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
            Thread.Sleep(2);
            SpinWait.SpinUntil(() => ThreadPool.PendingWorkItemCount == 0, 100);
        }
    }

    // Taps the nth shown button of that name; a disabled button or collider takes no tap.
    static void Click(string name, int nth)
    {
        UIButton button = Engine.Roots.SelectMany(Tree).Where(go => go.name == name && Shown(go))
            .Select(go => go.GetComponent<UIButton>()).Where(b => b != null).Skip(nth - 1).FirstOrDefault();
        if (button == null)
        {
            Console.Error.WriteLine("No button " + name);
        }
        else if (button.isEnabled && button.GetComponent<BoxCollider>()?.enabled != false)
        {
            EventDelegate.Execute(button.onClick);
        }
    }

    static void Set(string name, string value)
    {
        GameObject go = GameObject.Find(name);
        if (go?.GetComponent<UIInput>() is UIInput input)
        {
            input.value = value;
        }
        else if (go?.GetComponent<UILabel>() is UILabel label)
        {
            label.text = value;
        }
        else if (go?.GetComponent<UIPopupList>() is UIPopupList popup)
        {
            popup.Set(value);
        }
        else if (go?.GetComponent<UISlider>() is UISlider slider)
        {
            slider.value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }
        else if (go?.GetComponent<UIToggle>() is UIToggle toggle)
        {
            toggle.value = bool.Parse(value);
        }
        else
        {
            Console.Error.WriteLine("Nothing to set named " + name);
        }
    }

    static System.Collections.Generic.IEnumerable<GameObject> Tree(GameObject go)
    {
        return new[] { go }.Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => Tree(go.transform.GetChild(i).gameObject)));
    }

    static bool Shown(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            UIWidget w = t.GetComponent<UIWidget>();
            if (!t.gameObject.activeSelf || (w != null && w.alpha <= 0) || t.localScale.x <= 0 || t.localScale.y <= 0)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>The active scene, each visible label as "name: text", the buttons (off when disabled) and GUI texts.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + "\n");
        var shown = Engine.Roots.SelectMany(Tree).Where(Shown).ToList();
        foreach (UILabel label in shown.Select(go => go.GetComponent<UILabel>()).Where(l => l != null && l.text != ""))
        {
            screen.Append(label.name + ": " + label.text.Replace("\n", " / ") + "\n");
        }
        screen.Append("buttons:" + string.Concat(shown.Select(go => go.GetComponent<UIButton>()).Where(b => b != null)
            .Select(b => " [" + b.name + (b.isEnabled ? "]" : " off]"))) + "\n");
        foreach (string text in Engine.GuiTexts)
        {
            screen.Append("gui: " + text + "\n");
        }
        return screen.ToString();
    }
}
