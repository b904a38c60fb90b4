// The host's part: registers the two scenes, starts in the main menu and plays it on commands read from
// standard input, one a line, until input ends or Application.Quit is called.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main picks the bird's scripts from the arguments, boots the menu scene and hands each input line
/// to Execute. Execute changes input or objects between frames and advances time only on run, so a
/// key press is seen by the next frame that runs. The show command prints every scene object with
/// its components' state.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Level.Register(args.Contains("Player"));
        Engine.Boot(0);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(obj => obj.name == name);

    public static void Execute(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.FirstOrDefault();
        float x = 0, y = 0;
        if (command == null)
        {
            return;
        }
        if ((command == "key" || command == "up") && words.Length > 1)
        {
            // Key names may hold spaces, so "key left shift" joins the rest into "left shift", the
            // name Input matches; up releases the key.
            Input.SetKey(string.Join(" ", words.Skip(1)), command == "key");
        }
        else if (command == "click" && words.Length == 1)
        {
            // Pressing and releasing at once leaves "mouse 0" in both the down and up sets until
            // the next frame ends, so that frame sees a click while the button is not held.
            Input.SetKey("mouse 0", true);
            Input.SetKey("mouse 0", false);
        }
        else if (command == "run" && words.Length == 2 && int.TryParse(words[1], out int frames))
        {
            for (int i = 0; i < frames && !Engine.quit; i++)
            {
                Engine.Frame();
            }
        }
        else if (command == "show" && words.Length == 1)
        {
            Show();
        }
        else if (command == "send" && words.Length == 3 || command == "place" && words.Length == 4
            && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
            && float.TryParse(words[3], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
        {
            // Only the first object with the name is used; the bird feed prefab, kept out of
            // Engine.objects, cannot be found.
            GameObject target = Find(words[1]);
            if (target == null)
            {
                Console.WriteLine("no object named " + words[1]);
            }
            else if (command == "send")
            {
                target.SendMessage(words[2]);
            }
            else
            {
                target.transform.position = new Vector3(x, y, 0);
            }
        }
        else
        {
            Console.WriteLine("unknown command: " + line);
        }
    }

    static void Show()
    {
        Console.WriteLine(FormattableString.Invariant($"scene {Application.loadedLevel}, timeScale {Time.timeScale}"));
        foreach (GameObject obj in Engine.objects)
        {
            string line = $"{obj.name} {(obj.activeSelf ? "active" : "inactive")} at {(Vector2)obj.transform.position} y-rotation {obj.transform.localEulerAngles.y}";
            foreach (Component part in obj.GetComponents<Component>())
            {
                // Arms are tried in order. Slider, text, Animator and audio are Behaviours too, so
                // they must come before the Behaviour arm, which covers scripts and colliders.
                // Transform falls to the last arm and adds nothing.
                line += part switch
                {
                    Rigidbody2D body => $", velocity {body.velocity}{(body.isKinematic ? " kinematic" : "")}",
                    Animator animator => ", Animator " + string.Join(" ", animator.bools.Select(b => b.Key + "=" + b.Value).Concat(animator.triggers)),
                    Slider slider => $", Slider {slider.value:0.##} of {slider.maxValue}",
                    TextMeshProUGUI text => $", text \"{text.text}\"",
                    AudioSource audio => $", sounds played {audio.plays}",
                    Behaviour behaviour => $", {part.GetType().Name}{(behaviour is Collider2D { isTrigger: true } ? " trigger" : "")}{(behaviour.enabled ? "" : " off")}",
                    _ => ""
                };
            }
            Console.WriteLine(line);
        }
    }
}
