/*
 * Console host that runs one named scene. A background thread reads standard input lines into a
 * concurrent queue. The main loop drains the queue, runs each command, advances the engine one
 * fixed frame, then sleeps to stay in step with real time. End of input queues "quit", which stops
 * the loop once the engine reports it has quit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GolfHost
{
    /// <summary>
    /// Plays the Unity host for one scene: builds it, runs frames in real time, and takes the console as
    /// its input devices and the launch monitor's controls.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// 0.02 seconds per frame, which is 50 frames per simulated second.
        /// </summary>
        const float FRAME = 0.02f;

        static int Main(string[] args)
        {
            // Exactly one argument is allowed, and it must be one of the scene names.
            if (args.Length != 1 || !Scenes.Names.Contains(args[0]))
            {
                Console.Error.WriteLine("Usage: GolfHost.exe <" + string.Join("|", Scenes.Names) + ">");
                return 2;
            }
            var lines = new ConcurrentQueue<string>();
            Scenes.Build(args[0]);
            // The thread blocks on ReadLine. It is a background thread so it does not keep the
            // process alive after Main returns.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    lines.Enqueue(line);
                // Closing or emptying piped input ends the run through the normal quit path.
                lines.Enqueue("quit");
            }) { IsBackground = true }.Start();

            var clock = Stopwatch.StartNew();
            double next = 0;
            while (!EngineHost.HasQuit)
            {
                while (lines.TryDequeue(out string line))
                    Execute(line);
                EngineHost.Frame(FRAME);
                // Each frame is due at a running total of frame times. For example, after 3 frames
                // next is 60 ms; if 45 ms have passed, the loop sleeps 15. After a slow frame the
                // wait is not positive, so the next frames run back to back to catch up.
                next += FRAME * 1000;
                int wait = (int)(next - clock.ElapsedMilliseconds);
                if (wait > 0)
                    Thread.Sleep(wait);
            }
            return 0;
        }

        /// <summary>
        /// A key name presses it for one frame; click, type, screen and quit act on the UI; shot, club, ready
        /// and exit go to the launch monitor.
        /// </summary>
        public static void Execute(string line)
        {
            line = line.Trim();
            // The split stops at three parts, so typed text keeps its spaces: "type
            // EditPanel/Enter_x 12 3" gives the path and "12 3".
            string[] w = line.Split(new[] { ' ' }, 3);
            // Empty lines are ignored. The launch monitor sees every line first, and a line it
            // accepts goes no further.
            if (line.Length == 0 || LaunchMonitor.Command(line))
                return;
            if (w[0] == "quit")
                Application.Quit();
            else if (w[0] == "screen")
                Console.WriteLine(string.Join(Environment.NewLine, Screen()));
            else if (w[0] == "click" && w.Length > 1)
                Click(w[1]);
            else if (w[0] == "type" && w.Length > 1)
                Type(w[1], w.Length > 2 ? w[2] : "");
            else if (Enum.TryParse(line, out KeyCode key))
                EngineHost.PressKey(key);
            else
                Console.WriteLine("Unknown command: " + line);
        }

        /// <summary>Every active UI text, input field and image with its object path.</summary>
        public static List<string> Screen()
        {
            var shown = new List<string>();
            foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
            {
                // Components on inactive objects are not returned, so only what is showing is
                // listed, grouped by component type within each root.
                foreach (Text t in root.GetComponentsInChildren<Text>())
                    shown.Add(PathOf(t.transform) + ": " + t.text);
                foreach (TextMeshProUGUI t in root.GetComponentsInChildren<TextMeshProUGUI>())
                    shown.Add(PathOf(t.transform) + ": " + t.text);
                foreach (InputField f in root.GetComponentsInChildren<InputField>())
                    shown.Add(PathOf(f.transform) + ": [" + f.text + "]");
                foreach (Image i in root.GetComponentsInChildren<Image>())
                    shown.Add(PathOf(i.transform) + ": (image)");
            }
            return shown;
        }

        static string PathOf(Transform t)
        {
            // Builds the path from the root down, joined with "/", to match the paths the other
            // commands accept.
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        static GameObject Find(string path)
        {
            // GameObject.Find only finds active objects, hence the wording of the message.
            GameObject go = GameObject.Find(path);
            if (go == null)
                Console.WriteLine("No active object at " + path);
            return go;
        }

        static void Click(string path)
        {
            GameObject go = Find(path);
            if (go == null)
                return;
            // Both the button's click and any pointer click handlers run when an object has both.
            go.GetComponent<Button>()?.onClick.Invoke();
            foreach (IPointerClickHandler handler in go.GetComponents<IPointerClickHandler>())
                handler.OnPointerClick(new PointerEventData());
        }

        static void Type(string path, string text)
        {
            InputField field = Find(path)?.GetComponent<InputField>();
            if (field == null)
                return;
            field.text = text;
            // After setting the text, raises the end-edit event as if the user had finished
            // typing.
            field.onEndEdit.Invoke(field.text);
        }
    }
}
