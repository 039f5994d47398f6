// The host: does the Unity player's part for this game and no more. It sets the Application paths, builds the
// Launch scene (there are no scene files), loads it, runs the frame loop, turns typed lines into input and prints
// the texts the screen shows when they change. The program always starts in the Launch scene.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float FrameSeconds = 1f / 30f;

    /// <summary>
    /// Typed lines: "type TEXT" puts TEXT into the focused input field, "click NAME" clicks the object NAME,
    /// "key KEYCODE" presses and releases a key, "wait SECONDS" lets frames run, "quit" ends the loop.
    /// At the end of input the loop runs three more seconds, then ends.
    /// </summary>
    public static void Main(string[] args)
    {
        string root = FindRoot();
        UnityHost.DataPath = Path.Combine(root, "src", "Assets");
        UnityHost.PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        UnityHost.StreamingAssetsPath = Path.Combine(UnityHost.DataPath, "StreamingAssets");
        Directory.CreateDirectory(UnityHost.PersistentDataPath);
        UnityHost.RegisterScene("Launch", BuildLaunchScene);

        ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
        bool inputEnded = false;
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Enqueue(line);
            }
            inputEnded = true;
        });
        reader.IsBackground = true;
        reader.Start();

        SceneManager.LoadScene("Launch");
        Dictionary<Text, string> shown = new Dictionary<Text, string>();
        InputField focused = null;
        KeyCode? released = null;
        float waitUntil = 0f;
        float endAt = float.MaxValue;
        while (!UnityHost.QuitRequested && Time.realtimeSinceStartup < endAt)
        {
            UnityHost.Tick(FrameSeconds);
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                string before;
                if (!shown.TryGetValue(text, out before) || before != text.text)
                {
                    shown[text] = text.text;
                    Console.WriteLine("[" + text.name + "] " + text.text);
                }
            }
            if (released.HasValue)
            {
                UnityHost.Release(released.Value);
                released = null;
            }
            string line;
            if (Time.realtimeSinceStartup >= waitUntil && lines.TryDequeue(out line))
            {
                string[] parts = line.Trim().Split(new[] { ' ' }, 2);
                string arg = parts.Length > 1 ? parts[1] : "";
                switch (parts[0])
                {
                    case "type":
                        if (focused == null) focused = UnityEngine.Object.FindObjectOfType<InputField>();
                        if (focused != null) focused.text = arg;
                        break;
                    case "click":
                        GameObject target = GameObject.Find(arg);
                        if (target == null) { Console.WriteLine("no object named " + arg); break; }
                        InputField field = target.GetComponent<InputField>();
                        if (field != null) focused = field;
                        UnityHost.Click(target);
                        break;
                    case "key":
                        KeyCode key;
                        if (Enum.TryParse(arg, true, out key)) { UnityHost.Press(key); released = key; }
                        else Console.WriteLine("no key named " + arg);
                        break;
                    case "wait":
                        float seconds;
                        if (float.TryParse(arg, out seconds)) waitUntil = Time.realtimeSinceStartup + seconds;
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                }
            }
            else if (inputEnded && lines.IsEmpty && endAt == float.MaxValue)
            {
                endAt = Time.realtimeSinceStartup + 3f;
            }
            Thread.Sleep((int)(FrameSeconds * 1000));
        }
    }

    /// <summary>The Launch scene: a LaunchScene with its ErrMsg Text, BtnCheck Button and IptYQCode InputField.</summary>
    static void BuildLaunchScene()
    {
        GameObject canvas = new GameObject("Launch");
        LaunchScene launch = canvas.AddComponent<LaunchScene>();
        launch.ErrMsg = Child(canvas, "ErrMsg").AddComponent<Text>();
        launch.BtnCheck = Child(canvas, "BtnCheck").AddComponent<Button>();
        launch.IptYQCode = Child(canvas, "IptYQCode").AddComponent<InputField>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static string FindRoot()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "src", "Assets")))
        {
            dir = dir.Parent;
        }
        return dir != null ? dir.FullName : Directory.GetCurrentDirectory();
    }
}
