// The host: builds the game's scene on a phone screen, then runs its frames and takes a player's
// input as commands on standard input, one a line, until the input ends.
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// Returns 2 with the usage line for any argument it does not know, including a final
        /// --data with nothing after it, before any path is set or scene built; otherwise returns 0
        /// once standard input ends.
        /// </summary>
        public static int Main(string[] args)
        {
            // Default data folder, used unless --data names another; a later --data replaces an
            // earlier one.
            string dataDir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".polygame");
            bool debugMode = false;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    // The pre-increment consumes the directory, so the loop does not read it as an
                    // option.
                    dataDir = args[++i];
                }
                else if (args[i] == "--debug")
                {
                    debugMode = true;
                }
                else
                {
                    System.Console.Error.WriteLine("usage: Host [--data DIR] [--debug] < commands");
                    return 2;
                }
            }

            // Resolved once against the current working folder, so the cache path below and every
            // path built from persistentDataPath are absolute.
            dataDir = Path.GetFullPath(dataDir);
            Application.persistentDataPath = dataDir;
            Application.temporaryCachePath = Path.Combine(dataDir, "cache");
            Application.streamingAssetsPath = FindStreamingAssets();
            // CreateDirectory makes missing parent folders and does nothing when the folder
            // exists, so a fresh or a reused data folder both work.
            Directory.CreateDirectory(Application.persistentDataPath);
            Directory.CreateDirectory(Application.temporaryCachePath);
            // The same width and height as Scene's ScreenWidth and ScreenHeight constants, which
            // size the canvases and full-screen panels.
            Screen.SetSize(1242, 2208, 401f);
            SystemInfo.deviceModel = "Android phone";

            // Built before the first command is read, so every command acts on an already active
            // scene.
            Scene.Build(debugMode);

            string line;
            while ((line = System.Console.ReadLine()) != null)
            {
                // Surrounding spaces are dropped and blank lines skipped, so Run always gets a
                // non-empty line that starts with its command.
                line = line.Trim();
                if (line.Length > 0)
                {
                    Run(line);
                }
            }
            Engine.ApplicationQuit();
            return 0;
        }

        static void Run(string line)
        {
            // Splits at the first space: for "touch  100 200" command is "touch", rest is "100
            // 200" and words is ["100", "200"]; rest keeps inner spaces for click and type.
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
            string[] words = rest.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            // Commands that break out of the switch are followed by one Engine.Step; wait, screen,
            // an unknown command and an unknown key return without that extra step.
            switch (command)
            {
                case "wait":
                    // Seconds become whole frames: "wait 1.5" with a Time.deltaTime of 0.02 rounds
                    // to 75 steps; a missing, unreadable or negative number gives no steps.
                    int frames = (int)System.Math.Round(Number(words, 0) / Time.deltaTime);
                    for (int i = 0; i < frames; i++)
                    {
                        Engine.Step();
                    }
                    return;
                case "touch":
                    // Position and press are both set before the step that follows, so the press
                    // lands at the new point.
                    Input.SetMouse(Number(words, 0), Number(words, 1));
                    Input.SetButton(true);
                    break;
                case "move":
                    Input.SetMouse(Number(words, 0), Number(words, 1));
                    break;
                case "release":
                    Input.SetButton(false);
                    break;
                case "click":
                    Click(rest);
                    break;
                case "type":
                    TypeText(rest);
                    break;
                case "key":
                    KeyCode key;
                    if (!System.Enum.TryParse(rest, true, out key))
                    {
                        System.Console.WriteLine("error: no key " + rest);
                        return;
                    }
                    Input.PressKey(key);
                    break;
                case "scroll":
                    Input.SetScroll(Number(words, 0));
                    break;
                case "pause":
                    Engine.ApplicationPause(true);
                    break;
                case "resume":
                    Engine.ApplicationPause(false);
                    break;
                case "screen":
                    ScreenReport.Print();
                    return;
                default:
                    System.Console.WriteLine("unknown command: " + line);
                    return;
            }
            Engine.Step();
        }

        // A tap on the button: the active, enabled and interactable Button of that name on a
        // shown canvas.
        static void Click(string name)
        {
            // The first match in Engine.AllGameObjects' order wins; the name is the whole rest of
            // the line, so names with spaces work.
            foreach (GameObject go in Engine.AllGameObjects)
            {
                if (go.name != name || !go.activeInHierarchy)
                {
                    continue;
                }
                Button button = go.GetComponent<Button>();
                if (button == null || !button.enabled || !button.interactable || !ScreenReport.CanvasShown(go.transform))
                {
                    continue;
                }
                try
                {
                    button.onClick.Invoke();
                }
                catch (System.Exception e)
                {
                    // A throwing listener is logged and still counts as the click, so the error
                    // line below is not printed and Run still steps.
                    Engine.LogException(e);
                }
                return;
            }
            System.Console.WriteLine("error: no button " + name);
        }

        // The soft keyboard hands the typed text to the object the game named.
        static void TypeText(string text)
        {
            // The receiver's name and the method both come from static fields on CommomUtils; when
            // the name is null or no object has it, nothing is sent, yet Run still steps
            // afterwards.
            GameObject receiver = PELRINO.CommomUtils.keyboardObject == null ? null : GameObject.Find(PELRINO.CommomUtils.keyboardObject);
            if (receiver == null)
            {
                System.Console.WriteLine("error: no keyboard");
                return;
            }
            receiver.SendMessage(PELRINO.CommomUtils.keyboardMethod, text);
        }

        static float Number(string[] words, int index)
        {
            float value;
            // Invariant culture keeps "1.5" meaning one and a half whatever the machine's locale;
            // a missing or unreadable word gives 0.
            if (index < words.Length && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0f;
        }

        // The repository's StreamingAssets: the first one found going up from the program's folder,
        // else from the working folder.
        static string FindStreamingAssets()
        {
            foreach (string start in new[] { System.AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                // Climbs until Parent is null at the root of the drive.
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "StreamingAssets");
                    if (Directory.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }
            // When none is found, this path under the working folder is returned even though it
            // does not exist.
            return Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        }
    }
}
