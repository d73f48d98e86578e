// The scene list of the build and the typed commands, shared by the host and the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Commands either advance the engine or read its state. Show clears the sound list, so sounds are
/// reported once.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Parsing and formatting both use the invariant culture, so "0.5" reads the same under any
    /// locale and printed numbers use a dot.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static void Register()
    {
        Engine.AddScene("Intro", MenuScenes.Intro);
        Engine.AddScene("Menu", MenuScenes.Menu);
        // Levels 1 to 6 are registered. Each lambda keeps its own copy of the level number.
        for (int i = 1; i <= 6; i++)
        {
            int level = i;
            Engine.AddScene("Level" + level, () => Levels.Build(level));
        }
    }

    // Runs one typed command and gives back what it prints.
    public static string Command(params string[] words)
    {
        string error = null;
        // words[0] is read unchecked, so the array must hold at least one word.
        switch (words[0])
        {
            case "wait":
                // The argument is a number of seconds for the engine to run.
                Engine.Run(float.Parse(words[1], Inv));
                break;
            case "click":
                // A failed click still advances a frame, like a successful one.
                error = Pointer.Click(words[1]) ? null : "no active, interactable button " + words[1];
                Engine.Frame();
                break;
            case "slide":
                error = Pointer.Slide(words[1], float.Parse(words[2], Inv)) ? null : "no active slider " + words[1];
                Engine.Frame();
                break;
            case "key":
                KeyCode key;
                if (Enum.TryParse(words[1], true, out key))
                {
                    Input.PressKey(key);
                }
                else
                {
                    error = "unknown key " + words[1];
                }
                Engine.Frame();
                break;
            case "axis":
                // Setting an axis advances no frame. The value takes effect on the next command
                // that runs frames.
                Input.SetAxis(words[1], float.Parse(words[2], Inv));
                break;
            case "down":
                error = Pointer.Down(words[1], float.Parse(words[2], Inv), float.Parse(words[3], Inv)) ? null : "no active pointer target " + words[1];
                Engine.Frame();
                break;
            case "drag":
                error = Pointer.Drag(words[1], float.Parse(words[2], Inv), float.Parse(words[3], Inv)) ? null : "no pointer held on " + words[1];
                Engine.Frame();
                break;
            case "up":
                error = Pointer.Up(words[1]) ? null : "no pointer held on " + words[1];
                Engine.Frame();
                break;
            case "show":
                // Show returns at once with the listing and runs no frame.
                return Show();
            case "quit":
                // This only sets a flag. The caller's loop stops once it sees it.
                Engine.QuitRequested = true;
                break;
            default:
                error = "unknown command " + words[0] + " (wait, click, slide, key, axis, down, drag, up, show, quit)";
                break;
        }
        // A successful command yields an empty string, and a failed one yields its message plus a
        // newline.
        return error == null ? "" : error + "\n";
    }

    static string Rect(GameObject go)
    {
        RectTransform r = (RectTransform)go.transform;
        Vector3 p = r.position;
        // This reverses Kit.Rect to give the bottom-left corner. The turn joystick, at (980, 20)
        // with pivot (1, 0) and size 200, prints "rect 780 20 200 200".
        return string.Format(Inv, "rect {0:0} {1:0} {2:0} {3:0}", p.x - r.pivot.x * r.sizeDelta.x, p.y - r.pivot.y * r.sizeDelta.y, r.sizeDelta.x, r.sizeDelta.y);
    }

    // What the player would see: texts, controls, bodies, and the sounds since the last show.
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + string.Format(Inv, " time {0:0.00}", Time.time));
        // Several checks below can match the same object, so one object may print several lines.
        foreach (GameObject go in Engine.ActiveObjects())
        {
            Text text = go.GetComponent<Text>();
            Button button = go.GetComponent<Button>();
            Slider slider = go.GetComponent<Slider>();
            LivingEntity entity = go.GetComponent<LivingEntity>();
            if (text != null && text.text != "")
            {
                s.AppendLine("text " + go.name + ": " + text.text);
            }
            if (button != null)
            {
                s.AppendLine("button " + go.name + (button.interactable ? "" : " (locked)"));
            }
            if (slider != null)
            {
                s.AppendLine("slider " + go.name + " = " + slider.value.ToString("0.##", Inv));
            }
            // Any object with a pointer-down or drag handler is listed as a pad, with its screen
            // box.
            if (go.GetComponent<IPointerDownHandler>() != null || go.GetComponent<IDragHandler>() != null)
            {
                s.AppendLine("pad " + go.name + " " + Rect(go));
            }
            // Obstacles are living entities too but are left out of the listing.
            if (entity != null && !(entity is Obstacle))
            {
                s.AppendLine("entity " + go.name + " at " + go.transform.position + " facing " + go.transform.forward + " health " + entity.health.ToString("0.##", Inv));
            }
            if (go.GetComponent<ExtraHealth>() != null)
            {
                s.AppendLine("pickup " + go.name + " at " + go.transform.position);
            }
            if (go.GetComponent<StepTroughPortalIn>() != null)
            {
                s.AppendLine("portal in at " + go.transform.position);
            }
        }
        if (Engine.Sounds.Count > 0)
        {
            s.AppendLine("sounds: " + string.Join(", ", Engine.Sounds));
            // The list is cleared after printing, so the next show lists only newer sounds. When
            // there are none, no sounds line appears.
            Engine.Sounds.Clear();
        }
        return s.ToString();
    }
}
