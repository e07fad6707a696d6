/*
 * Reads commands from standard input one line at a time and uses them to drive the simulated
 * engine. A command can step frames, hold a key, fake a touch drag, press a button or load a
 * scene, and "state" prints what the screen objects hold. Main calls Scenes.Init before loading
 * "Load", so every later command acts on objects built by those scene builders. When a command
 * throws, its message is printed and the loop goes on until input ends.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part. It builds the "Load" scene, runs the frame loop and turns
/// typed commands, one a line, into input.
/// </summary>
public static class Program
{
    /// <summary>
    /// The fixed step handed to Engine.Step; Wait converts seconds to frames with it, so one second
    /// is 50 frames.
    /// </summary>
    public const float FrameTime = 0.02f;

    public static void Main()
    {
        // This must run before LoadScene, because it installs the loader that builds each named
        // scene.
        Scenes.Init();
        Engine.LoadScene("Load");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Repeated spaces are dropped, so a blank line gives an empty array and Run does
            // nothing with it.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // A missing argument throws IndexOutOfRangeException and a bad number throws
                // FormatException; both are caught and printed below.
                Run(w);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: " + e.Message);
            }
        }
    }

    static void Run(string[] w)
    {
        switch (w.FirstOrDefault())
        {
            // FirstOrDefault gives null for an empty word array, which is how blank lines reach
            // this case.
            case null:
                break;
            case "wait":
                Wait(Num(w[1]));
                break;
            case "key":
                // Key names are matched ignoring case, so "space" parses as KeyCode.Space.
                Key(Enum.Parse<KeyCode>(w[1], true), Num(w[2]));
                break;
            case "drag":
                Drag(Num(w[1]), Num(w[2]));
                break;
            case "click":
                // The optional count is 1-based and defaults to the first matching button.
                Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 1);
                break;
            case "load":
                Engine.LoadScene(w[1]);
                break;
            case "state":
                State();
                break;
            default:
                Console.WriteLine("commands: wait S | key K S | drag DX DY | click NAME [N] | load SCENE | state");
                break;
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Wait(float seconds)
    {
        // The frame count is rounded to even, so 0.03 s gives Math.Round(1.5) = 2 frames and 0.01
        // s gives Math.Round(0.5) = 0 frames.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Engine.Step(FrameTime);
        }
    }

    public static void Key(KeyCode key, float seconds)
    {
        // The key stays down for every frame Wait steps and is released afterwards.
        Input.SetKey(key, true);
        Wait(seconds);
        Input.SetKey(key, false);
    }

    /// <summary>A touch at the screen's centre, dragged by (dx, dy) pixels and let go.</summary>
    public static void Drag(float dx, float dy)
    {
        Vector3 centre = new Vector3(Engine.screenWidth / 2f, Engine.screenHeight / 2f);
        // Each position is set before its handler runs, so enter sees the centre and move sees the
        // centre plus (dx, dy); no frame is stepped between the three calls.
        Input.mousePosition = centre;
        MainGame.m_MainGame.onTouchEnter();
        Input.mousePosition = centre + new Vector3(dx, dy);
        MainGame.m_MainGame.onTouchMove();
        MainGame.m_MainGame.onTouchExit();
    }

    /// <summary>Presses the nth active button of that name.</summary>
    public static void Click(string name, int n = 1)
    {
        // Buttons are filtered by name in the order FindObjectsOfType returns them. An n of 0 or
        // past the count gives null through ElementAtOrDefault.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == name).ElementAtOrDefault(n - 1);
        // A button that is found but not interactable is reported by name and not invoked.
        if (button == null || !button.interactable)
        {
            Console.WriteLine(button == null ? "no active button " + name : name + " can't be pressed");
            return;
        }
        button.onClick.Invoke();
    }

    /// <summary>What the screen shows.</summary>
    static void State()
    {
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            // Only one parent level is named, so "top1/name" and "top2/name" stay distinct.
            string path = (c.transform.parent != null ? c.transform.parent.name + "/" : "") + c.name;
            if (c is Text text)
            {
                Console.WriteLine(path + ": " + text.text);
            }
            else if (c is TextMesh mesh && (c.transform.parent == null || c.transform.parent.GetComponent<ReDataCityView>() == null))
            {
                // A TextMesh whose parent holds a ReDataCityView is skipped here, because the grid
                // branch below prints those together.
                Console.WriteLine(path + ": " + mesh.text);
            }
            else if (c is Slider slider)
            {
                Console.WriteLine(path + ": " + slider.value.ToString("F2", CultureInfo.InvariantCulture));
            }
            else if (c is ComPlayerLogoView logo)
            {
                Console.WriteLine(path + " at " + c.transform.localPosition + ", arrow " + logo.m_rota.localRotation.eulerAngles.z.ToString("0"));
            }
            else if (c is MeshRenderer r && r.material.name == "Sharder/toushi")
            {
                Console.WriteLine(path + ": see-through");
            }
            else if (c is ReDataCityView)
            {
                // Grid cells are grouped by world z and printed from the largest z down, each row
                // ordered by x. The printout therefore reads like a top view, one text per cell.
                foreach (IGrouping<float, TextMesh> row in c.GetComponentsInChildren<TextMesh>().GroupBy(m => m.transform.position.z).OrderByDescending(g => g.Key))
                {
                    Console.WriteLine(string.Concat(row.OrderBy(m => m.transform.position.x).Select(m => m.text)));
                }
            }
        }
        MainGame game = MainGame.m_MainGame;
        if (game != null && game.m_player != null)
        {
            // A computer counts only when its figure object is itself active.
            int shown = UnityEngine.Object.FindObjectsOfType<ComputerView>().Count(v => v.m_viewObj.gameObject.activeSelf);
            Console.WriteLine("player at " + game.m_player.position + ", catches " + game.m_catchNum[0] + ", figures shown " + shown);
        }
    }
}
