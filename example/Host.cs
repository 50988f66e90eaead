using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part as the host plays it: loads the scenes, turns typed commands into frames of
/// mouse and key input, and tells what happens.
/// </summary>
public static class Host
{
    public const float Frame = 1f / 50f;
    public const string Usage = "usage: wait S | move X Z | click X Z | key NAME S | press OBJECT METHOD";

    static readonly string[] shown = { "Lore", "CharacterPanel", "WinPanel", "LosePanel", "MoveCursor", "SelectCursor" };

    public static void Start()
    {
        SceneManager.SetBuildScenes(Scenes.Menu, Scenes.Level);
        SceneManager.LoadScene(0);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Frame); i++)
        {
            Engine.RunFrame(Frame);
        }
    }

    /// <summary>Runs one command line; the status after it, or the usage for a line it can't read.</summary>
    public static string Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if (words.Length == 2 && command == "wait" && Number(words[1], out float seconds))
        {
            Wait(seconds);
        }
        else if (words.Length == 3 && (command == "move" || command == "click") && Number(words[1], out float x) && Number(words[2], out float z))
        {
            Click(command == "move" ? "Fire2" : "Fire1", new Vector3(x, 0f, z));
        }
        else if (words.Length == 3 && command == "key" && Enum.TryParse(words[1], out KeyCode key) && Number(words[2], out float held))
        {
            Input.SetKey(key, true);
            Wait(held);
            Input.SetKey(key, false);
        }
        else if (words.Length == 3 && command == "press" && GameObject.Find(words[1]) is GameObject target)
        {
            target.SendMessage(words[2]);
        }
        else
        {
            return Usage;
        }
        return Status();
    }

    /// <summary>Holds the mouse button for one frame over a ground point.</summary>
    static void Click(string button, Vector3 ground)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(ground);
        Input.SetButton(button, true);
        Engine.RunFrame(Frame);
        Input.SetButton(button, false);
    }

    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    public static string Status()
    {
        var status = new StringBuilder();
        status.AppendLine(string.Format(CultureInfo.InvariantCulture, "time {0:F2}  scene {1}", Time.time, SceneManager.GetActiveScene().buildIndex));
        foreach (cCharCtrl character in UnityEngine.Object.FindObjectsOfType<cCharCtrl>().Where(c => !(c is cEnemyCotroller)))
        {
            status.AppendLine(character.name + " " + character.transform.position + (character.IsAlive ? " alive" : " dead"));
        }
        cEnemyCotroller[] enemies = UnityEngine.Object.FindObjectsOfType<cEnemyCotroller>();
        if (enemies.Length > 0)
        {
            status.AppendLine("enemies " + enemies.Count(e => e.IsAlive) + " alive of " + enemies.Length + " spawned");
        }
        status.AppendLine("active: " + string.Join(", ", shown.Where(name => GameObject.Find(name))));
        status.Append("camera " + Camera.main?.transform.position);
        return status.ToString();
    }
}
