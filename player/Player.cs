// The engine's part: loads "Title", runs frames and takes the touches and commands typed on standard input.
using System;
using System.Globalization;
using TMPro;
using TouchScript;
using TouchScript.Core;
using TouchScript.Pointers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    static readonly Pointer pointer = new Pointer();

    public static void Main(string[] args)
    {
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        Start();
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
    }

    /// <summary>
    /// Registers the scenes and loads "Title".
    /// </summary>
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadSceneAsync("Title", LoadSceneMode.Additive);
        Run("wait 0.05");
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        var input = (GestureManagerInstance)GestureManager.Instance;
        try
        {
            switch (words[0])
            {
                case "press": Touch(input.PointersPressed, Number(1), Number(2)); break;
                case "move": Touch(input.PointersUpdated, Number(1), Number(2)); break;
                case "release": Touch(input.PointersReleased, Number(1), Number(2)); break;
                case "flick":
                    Touch(input.PointersPressed, Number(1), Number(2));
                    Time.RunFrame(1 / 60f);
                    Touch(input.PointersUpdated, Number(3), Number(4));
                    Time.RunFrame(1 / 60f);
                    Touch(input.PointersReleased, Number(3), Number(4));
                    break;
                case "wait":
                    for (int i = (int)Math.Round(Number(1) * 60); i > 0; i--) Time.RunFrame(1 / 60f);
                    break;
                case "tap": GameObject.Find(words[1]).GetComponent<Button>().onClick.Invoke(); break;
                case "show": Show(); break;
                default: Console.WriteLine("commands: press X Y, move X Y, release X Y, flick X1 Y1 X2 Y2, wait S, tap NAME, show"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
        }
    }

    static void Touch(Action<PointerEventArgs> send, float x, float y)
    {
        pointer.Position = new Vector2(x, y);
        send(PointerEventArgs.GetCachedEventArgs(new[] { pointer }));
    }

    /// <summary>
    /// The screen's stand-in: each loaded scene and its active objects.
    /// </summary>
    static void Show()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            var scene = SceneManager.GetSceneAt(i);
            Console.WriteLine("[" + scene.name + "]");
            foreach (var root in scene.GetRootGameObjects()) Show(root.transform, "  ");
        }
    }

    static void Show(Transform transform, string indent)
    {
        if (!transform.gameObject.activeSelf) return;
        var text = transform.GetComponent<TextMeshProUGUI>();
        Console.WriteLine(indent + transform.gameObject.name + " " + transform.position + (text != null ? " \"" + text.text + "\"" : ""));
        foreach (Transform child in transform) Show(child, indent + "  ");
    }
}
