// The start: loads the scene, runs a frame, then takes one command a line from standard input,
// each followed by a frame, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// type NAME TEXT, click NAME, press X Y, move X Y, release X Y (screen pixels), key NAME,
    /// wait SECONDS, show.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Trim().Split(' ');
        string rest = words.Length > 1 ? words[1] : "";
        Func<int, float> number = i => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            switch (words[0])
            {
                case "type":
                    InputField field = Player.Objects.Where(go => go.name == rest && go.activeInHierarchy).Select(go => go.GetComponent<InputField>()).FirstOrDefault(f => f != null);
                    if (field == null) Console.WriteLine("no input field " + rest);
                    else field.text = string.Join(" ", words.Skip(2));
                    break;
                case "click":
                    if (!Player.Click(rest)) Console.WriteLine("nothing to click named " + rest);
                    break;
                case "press": Player.Press(number(1), number(2)); break;
                case "move": Player.Move(number(1), number(2)); break;
                case "release": Player.Release(number(1), number(2)); break;
                case "key": Player.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
                case "wait": Player.Wait(number(1)); break;
                case "show": Console.Write(Show()); break;
                case "": break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("bad command: " + line);
        }
        Player.Frame();
    }

    /// <summary>The screen in words: each enabled Canvas with its active texts and enabled images, then the GUI labels.</summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject go in Player.Objects)
        {
            Canvas canvas = go.GetComponent<Canvas>();
            if (canvas == null || !canvas.enabled || !go.activeInHierarchy) continue;
            screen.AppendLine(go.name);
            Describe(go.transform, screen);
        }
        foreach (string label in GUI.labels) screen.AppendLine("GUI: " + label);
        return screen.ToString();
    }

    static void Describe(Transform parent, StringBuilder screen)
    {
        foreach (Transform t in parent)
        {
            if (!t.gameObject.activeSelf) continue;
            Text text = t.GetComponent<Text>();
            InputField field = t.GetComponent<InputField>();
            Image image = t.GetComponent<Image>();
            if (text != null) screen.AppendLine("  " + t.name + ": " + text.text);
            if (field != null) screen.AppendLine("  " + t.name + ": " + field.text);
            if (image != null && image.enabled)
            {
                Sprite s = image.sprite;
                string sprite = s == null ? "none" : s.name != "" ? s.name : s.rect.width + "x" + s.rect.height;
                screen.AppendLine("  " + t.name + ": image " + sprite + " fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
            }
            Describe(t, screen);
        }
    }
}

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        Player.Frame();
        string line;
        while (!Application.isQuitting && (line = Console.ReadLine()) != null) Commands.Run(line);
    }
}
