// The start: a console program that plays the Unity engine's part and no more. It loads the lobby,
// runs frames, and takes the player's input as typed commands (the README lists them).
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public const float FrameTime = 1f / 30f;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Boot();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Run(line)) { }
    }

    /// <summary>Starts the game from nothing: the lobby, level 0.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Engine.SceneBuilder = Scenes.Build;
        Application.LoadLevel(0);
        Engine.Frame(0);
    }

    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !Engine.QuitRequested; i--) Engine.Frame(FrameTime);
    }

    /// <summary>Runs one typed command, then a frame; false once the game is to end.</summary>
    public static bool Run(string line)
    {
        List<string> args = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        if (args.Count == 0) return true;
        switch (args[0])
        {
            case "show": Show(); break;
            case "click": Click(args[1]); break;
            case "type": Type(args[1], line.Split(' ', 3).ElementAtOrDefault(2) ?? string.Empty); break;
            case "wait": Wait(float.Parse(args[1], CultureInfo.InvariantCulture)); return !Engine.QuitRequested;
            case "send": Send(args[1], args[2]); break;
            case "join": Join(args[1], int.Parse(args[2]), int.Parse(args[3])); break;
            case "rpc": PhotonNetwork.Receive(int.Parse(args[1]), args[2], args.Skip(3).ToArray<object>()); break;
            case "leave": PhotonNetwork.Leave(int.Parse(args[1])); break;
            case "drop": PhotonNetwork.Drop(); break;
            case "quit": return false;
            default: Engine.Print("unknown command: " + args[0]); break;
        }
        Engine.Frame(FrameTime);
        return !Engine.QuitRequested;
    }

    static IEnumerable<(GameObject go, string path)> Active(GameObject go, string path)
    {
        if (!go.activeSelf) yield break;
        path = path == null ? go.name : path + "/" + go.name;
        yield return (go, path);
        for (int i = 0; i < go.transform.childCount; i++)
            foreach (var x in Active(go.transform.GetChild(i).gameObject, path)) yield return x;
    }

    public static IEnumerable<(GameObject go, string path)> Scene() => Engine.Roots.SelectMany(r => Active(r, null));

    /// <summary>The active object NAME, or the N-th of that name with NAME#N.</summary>
    public static GameObject Find(string spec)
    {
        string[] parts = spec.Split('#');
        int n = parts.Length > 1 ? int.Parse(parts[1]) : 1;
        GameObject go = Scene().Where(x => x.go.name == parts[0]).Select(x => x.go).ElementAtOrDefault(n - 1);
        if (go == null) Engine.Print("no active object " + spec);
        return go;
    }

    /// <summary>Every active object that shows something: text, button on/off, fill, field.</summary>
    public static void Show()
    {
        foreach (var (go, path) in Scene())
        {
            var shown = new List<string>();
            if (go.GetComponent<Text>() is Text t) shown.Add("\"" + t.text + "\"");
            if (go.GetComponent<Button>() is Button b) shown.Add(b.enabled && b.interactable ? "[on]" : "[off]");
            if (go.GetComponent<Image>() is Image i && i.fillAmount != 1f) shown.Add("fill=" + i.fillAmount.ToString("0.###", CultureInfo.InvariantCulture));
            if (go.GetComponent<InputField>() is InputField f) shown.Add("field \"" + f.text + "\"");
            if (shown.Count > 0) Engine.Print(path + " " + string.Join(" ", shown));
        }
    }

    public static void Click(string spec)
    {
        Button button = Find(spec)?.GetComponent<Button>();
        if (button != null && button.enabled && button.interactable) button.onClick.Invoke();
        else Engine.Print(spec + " does not respond");
    }

    public static void Type(string spec, string text)
    {
        InputField field = Find(spec)?.GetComponent<InputField>();
        if (field == null) return;
        field.text = text;
        field.onEndEdit.Invoke(text);
    }

    /// <summary>An animation event: the method runs on the object's scripts.</summary>
    public static void Send(string spec, string method)
    {
        GameObject go = Find(spec);
        if (go == null) return;
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            b.GetType().GetMethod(method)?.Invoke(b, null);
    }

    /// <summary>Another player joins and introduces itself, as its ClientServer would.</summary>
    public static void Join(string name, int level, int karma)
    {
        PhotonPlayer player = PhotonNetwork.Join(name);
        var info = new BingoPlayer { Name = name, ID = player.ID.ToString(), Level = level, Karma = karma };
        PhotonNetwork.Receive(player.ID, "ReceivePlayer", JsonUtility.ToJson(info));
    }
}
