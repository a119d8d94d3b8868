using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The device as a text console: loads a scene, turns each command into a tap, click, touch, key
/// release or wait, runs the engine's frames and prints what the screen would show.
/// </summary>
public static class Host
{
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>
    {
        ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow,
    };

    public static void Main(string[] args)
    {
        Start("playerprefs.txt", args.Length > 0 ? args[0] : "MainMenu");
        Console.Write(View());
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            string error = Command(line);
            Console.Write(error == null ? View() : error + "\n");
        }
    }

    /// <summary>
    /// Opens the save file, loads the scene and runs its first frame.
    /// </summary>
    public static void Start(string prefsFile, string scene)
    {
        Scenes.Register();
        PlayerPrefs.Open(prefsFile);
        Engine.quit = false;
        Engine.Load(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Carries out one console command; returns null, or a one-line error for a wrong command.
    /// </summary>
    public static string Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 2 && w[0] == "click") return Click(w[1]);
        if (w.Length == 3 && (w[0] == "tap" || w[0] == "touch") && int.TryParse(w[1], out int row) && int.TryParse(w[2], out int column))
        {
            Cell cell = Active<Cell>().FirstOrDefault(c => c.rowIndex == row && c.cellIndex == column);
            if (cell == null) return "error: no cell " + row + " " + column;
            Vector3 screen = Camera.main.WorldToScreenPoint(cell.transform.position);
            if (w[0] == "tap") Input.SetMouseDown(screen);
            else Input.SetTouchEnded(screen);
            return Step();
        }
        if (w.Length == 2 && w[0] == "key" && keys.TryGetValue(w[1], out KeyCode key))
        {
            Input.SetKeyUp(key);
            return Step();
        }
        if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            for (int i = 0; i < Math.Round(seconds * 60f); i++) Engine.Frame();
            return null;
        }
        return "error: unknown command: " + line;
    }

    /// <summary>
    /// An active Button is invoked if it is not locked; any other active object gets a mouse press.
    /// </summary>
    static string Click(string name)
    {
        GameObject o = Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        if (o == null) return "error: no active object " + name;
        Button button = o.GetComponent<Button>();
        if (button == null) Input.SetMouseDown(Camera.main.WorldToScreenPoint(o.transform.position));
        else if (button.interactable) button.onClick.Invoke();
        else return "error: " + name + " is locked";
        return Step();
    }

    /// <summary>
    /// Runs a frame, and the new scene's first frame when that frame loaded one.
    /// </summary>
    static string Step()
    {
        if (Engine.Frame()) Engine.Frame();
        return null;
    }

    public static IEnumerable<T> Active<T>() => Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).Where(c => c != null);

    public static string View()
    {
        StringBuilder view = new StringBuilder("== " + SceneManager.GetActiveScene().name + " ==\n");
        Line(view, "texts", Active<Text>().Select(t => t.text));
        Line(view, "buttons", Active<Button>().Select(b => b.gameObject.name + (b.interactable ? "" : "(locked)")));
        foreach (string row in Grid()) view.Append("  " + row + "\n");
        Line(view, "objects", Engine.objects.Where(g => g.activeInHierarchy && (g.name.EndsWith("(Clone)") || g.name.EndsWith("Fireworks"))).Select(g => g.name + " " + At(g.transform.position)));
        Line(view, "sounds", AudioSource.played);
        AudioSource.played.Clear();
        Line(view, "dudes", Active<AnimationSprites>().Select(d => d.gameObject.name + " " + d.GetComponent<SpriteRenderer>().sprite?.name));
        Line(view, "camera", Active<CameraShake>().Select(c => At(c.transform.position) + " size " + Number(Camera.main.orthographicSize)));
        Line(view, "background", Active<BackgroundSpriteFill>().Select(b => "scale " + At(b.transform.localScale)));
        Line(view, "keys", Active<Image>().Select(i => i.gameObject.name + " " + Number(i.transform.localScale.x)));
        return view.ToString();
    }

    /// <summary>
    /// The active grid, a character a cell: P player, # rock, T plunger, t used plunger, ! stick,
    /// x blown stick, 1-3 crystal, C chest, O open chest, . filled, o not yet filled.
    /// </summary>
    public static List<string> Grid()
    {
        List<Cell> cells = Active<Cell>().ToList();
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        return cells.GroupBy(c => c.rowIndex).OrderBy(r => r.Key).Select(r => new string(r.OrderBy(c => c.cellIndex).Select(c => Symbol(c, player)).ToArray())).ToList();
    }

    static char Symbol(Cell cell, GameObject player)
    {
        Vector3 d = player.transform.position - cell.transform.position;
        if (Math.Abs(d.x) <= 0.5f && Math.Abs(d.y) <= 0.5f) return 'P';
        Transform tile = cell.transform.GetChild(0);
        switch (tile.GetComponent<SpriteRenderer>().sprite?.name)
        {
            case "rock": return '#';
            case "tnt_plunger": return 'T';
            case "tnt_plunger_used": return 't';
            case "tnt_stick": return '!';
            case "crystal_1": return '1';
            case "crystal_2": return '2';
            case "crystal_3": return '3';
            case "chest": return 'C';
            case "chest_complete": return 'O';
        }
        if (tile.tag == "tnt") return 'x';
        return cell.GetComponent<SpriteRenderer>().sprite != null ? '.' : 'o';
    }

    static void Line(StringBuilder view, string label, IEnumerable<string> items)
    {
        string text = string.Join(", ", items);
        if (text.Length > 0) view.Append(label + ": " + text + "\n");
    }

    static string Number(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
    static string At(Vector3 v) => "(" + Number(v.x) + ", " + Number(v.y) + ")";
}
