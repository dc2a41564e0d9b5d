/*
 * Runs a text-driven play session on the engine host. The constructor resets the host, sets a
 * resting tilt, registers the scenes and echoes each loaded scene to the output writer. Run parses
 * one command line and turns it into frames, touches, clicks, button presses or a printout. Game
 * time moves only through Frame, which puts the simulated finger into Input.touches before
 * stepping the host by a fixed 1/60 s. Each URL the application opens is written once, after
 * frames and after commands, and bad input is reported as an "error:" line on the same output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part for the game: loads each scene the game asks for, runs the frames, and hands in
/// a player's touches, shakes and button presses. Each command is one line (see README).
/// </summary>
public class Session
{
    /// <summary>
    /// The fixed step, about 0.0167 s; Wait turns seconds into a frame count with it.
    /// </summary>
    public const float C_f_frameTime = 1f / 60f;

    private readonly TextWriter writer_output;
    /// <summary>
    /// The single simulated finger; Frame rewrites its phase after each step, so Began and Moved
    /// are seen for one frame only.
    /// </summary>
    private Touch touch_finger;
    /// <summary>
    /// Whether the finger goes into Input.touches on the next frame.
    /// </summary>
    private bool b_fingerDown;
    /// <summary>
    /// How many entries of Application.list_openedUrls have already been written.
    /// </summary>
    private int i_urlsShown;

    public Session(TextWriter output)
    {
        writer_output = output;
        EngineHost.Reset();
        // A resting tilt of (0, -1, 0); shake changes x for one frame and then returns to this
        // value.
        Input.acceleration = new Vector3(0f, -1f, 0f);
        Scenes.Register();
        EngineHost.SceneLoaded += OnSceneLoaded;
    }

    public void Start(string scene)
    {
        // An unknown scene name reports an error and loads nothing.
        if (!EngineHost.dict_scenes.ContainsKey(scene))
        {
            writer_output.WriteLine("error: no scene " + scene);
            return;
        }
        EngineHost.LoadScene(scene);
    }

    /// <summary>
    /// Runs one command line; returns false for an unknown command.
    /// </summary>
    public bool Run(string line)
    {
        // Splitting on spaces and tabs while dropping empty entries tolerates repeated whitespace:
        // "  touch 10\t20 " becomes ["touch", "10", "20"].
        string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing and count as known.
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        bool known = true;
        switch (words[0])
        {
            case "wait":
                // A missing or unreadable number is reported, and the 0 returned by Number gives
                // zero frames.
                Wait(Number(words, 1));
                break;
            case "click":
                // The second word is "Type.Method"; the optional third word limits the search to
                // objects with that name.
                Click(words.Length > 1 ? words[1] : string.Empty, words.Length > 2 ? words[2] : null);
                break;
            case "hold":
            case "release":
                Button(words.Length > 1 ? words[1] : string.Empty, words[0] == "hold");
                break;
            case "touch":
                Finger(TouchPhase.Began, Number(words, 1), Number(words, 2));
                break;
            case "drag":
                Finger(TouchPhase.Moved, Number(words, 1), Number(words, 2));
                break;
            case "lift":
                // lift reuses the last position, so the finger ends where it last touched or
                // dragged.
                Finger(TouchPhase.Ended, touch_finger.position.x, touch_finger.position.y);
                break;
            case "shake":
                // An x of 3 lasts exactly one frame, then the resting tilt is restored.
                Input.acceleration = new Vector3(3f, -1f, 0f);
                Frame();
                Input.acceleration = new Vector3(0f, -1f, 0f);
                break;
            case "show":
                writer_output.Write(Show());
                break;
            default:
                writer_output.WriteLine("error: unknown command " + words[0]);
                known = false;
                break;
        }
        // This also reports URLs opened by a click or button press that ran no frame.
        ShowUrls();
        return known;
    }

    public void Wait(float seconds)
    {
        // Rounds to the nearest frame: 0.5 s gives 30 frames and 0.01 s gives 1; zero or negative
        // seconds run no frames.
        int frames = (int)Math.Round(seconds / C_f_frameTime);
        for (int i = 0; i < frames; i++)
            Frame();
    }

    /// <summary>
    /// One frame. A finger that went down or moved is still on the next frame; a lifted one is gone.
    /// </summary>
    public void Frame()
    {
        // The touches are set before the step, so scripts read them during that step.
        Input.touches = b_fingerDown ? new Touch[] { touch_finger } : new Touch[0];
        EngineHost.Step(C_f_frameTime);
        // After the step, an ended finger leaves the touch list. Any other finger turns
        // Stationary, so each Began or Moved is delivered on exactly one frame.
        if (touch_finger.phase == TouchPhase.Ended)
            b_fingerDown = false;
        else
            touch_finger.phase = TouchPhase.Stationary;
        ShowUrls();
    }

    private void Finger(TouchPhase phase, float x, float y)
    {
        // A drag or lift with no finger down reports an error and runs no frame; a second lift
        // after the first one also fails here.
        if (phase != TouchPhase.Began && !b_fingerDown)
        {
            writer_output.WriteLine("error: no finger down");
            return;
        }
        b_fingerDown = true;
        touch_finger.fingerId = 0;
        touch_finger.position = new Vector2(x, y);
        touch_finger.phase = phase;
        // Each finger command runs exactly one frame.
        Frame();
    }

    /// <summary>
    /// Calls a public method with no arguments of the first active component of that type (on the object
    /// of that name, when one is given), as a 2D Toolkit button's message does.
    /// </summary>
    private void Click(string target, string objectName)
    {
        // Splits at the last dot: "MenuController.OnPlay" gives type "MenuController" and method
        // "OnPlay". A target with no dot leaves the method name empty.
        int dot = target.LastIndexOf('.');
        string typeName = dot < 0 ? target : target.Substring(0, dot);
        string methodName = dot < 0 ? string.Empty : target.Substring(dot + 1);
        foreach (GameObject go in EngineHost.list_objects.ToArray())
        {
            // Objects inactive in the hierarchy are skipped; the name only filters when one was
            // given.
            if (!go.activeInHierarchy || (objectName != null && go.name != objectName))
                continue;
            foreach (Component c in go.list_components)
            {
                // Matches on the short type name; the first matching component in list order wins.
                if (c.GetType().Name != typeName)
                    continue;
                // Only a public instance method that takes no parameters can be called.
                MethodInfo method = c.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                if (method == null)
                {
                    // The search stops at the first component of the type, even when other objects
                    // also have one.
                    writer_output.WriteLine("error: " + typeName + " has no public method " + methodName + "()");
                    return;
                }
                // DoNotWrapExceptions lets an exception from the called method surface as itself
                // instead of a TargetInvocationException.
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
                return;
            }
        }
        // Reached only when no active object has a component of that type.
        writer_output.WriteLine("error: no active " + typeName + (objectName == null ? string.Empty : " on " + objectName));
    }

    private void Button(string name, bool press)
    {
        foreach (GameObject go in EngineHost.list_objects)
        {
            tk2dUIItem item = go.GetComponent<tk2dUIItem>();
            // The first active object with that name and a tk2dUIItem gets the press or release;
            // later matches are ignored.
            if (item == null || go.name != name || !go.activeInHierarchy)
                continue;
            if (press)
                item.Press();
            else
                item.Release();
            return;
        }
        writer_output.WriteLine("error: no active control " + name);
    }

    private void OnSceneLoaded(string name)
    {
        writer_output.WriteLine("scene " + name);
    }

    private void ShowUrls()
    {
        // Writes only the URLs added since the last call, moving the index past each one.
        while (i_urlsShown < Application.list_openedUrls.Count)
            writer_output.WriteLine("url " + Application.list_openedUrls[i_urlsShown++]);
    }

    private float Number(string[] words, int index)
    {
        float value;
        // Invariant culture makes "0.5" parse the same on every machine. A missing word or
        // unreadable text gives an error and 0.
        if (words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            return value;
        writer_output.WriteLine("error: " + words[0] + " needs a number");
        return 0f;
    }

    // ------------------------------------------------ show

    /// <summary>
    /// The active objects, indented under their parents, then what the music plays.
    /// </summary>
    public string Show()
    {
        StringBuilder text = new StringBuilder();
        // Only roots start a walk; ShowObject prints the children, so no object is printed twice.
        foreach (GameObject go in EngineHost.list_objects)
        {
            if (go.transform.parent == null)
                ShowObject(text, go, 0);
        }
        AudioSource music = SoundController.Instance == null ? null : SoundController.Instance.audio_bgm;
        // Prints, for example, "music clipName volume 0.80 muted", or "music none" when no
        // controller exists or nothing is playing.
        if (music != null && music.isPlaying)
            text.AppendLine(string.Format(CultureInfo.InvariantCulture, "music {0} volume {1:F2}{2}", music.clip.name, music.volume, music.mute ? " muted" : string.Empty));
        else
            text.AppendLine("music none");
        return text.ToString();
    }

    private void ShowObject(StringBuilder text, GameObject go, int depth)
    {
        // An object that is not active itself hides its whole subtree.
        if (!go.activeSelf)
            return;
        // Two spaces per depth level; the cast to Vector2 drops z.
        text.Append(' ', depth * 2).Append(go.name).Append(' ').Append(((Vector2)go.transform.position).ToString());
        tk2dBaseSprite sprite = go.GetComponent<tk2dBaseSprite>();
        if (sprite != null && sprite.CurrentSprite != null)
            text.Append(" sprite ").Append(sprite.CurrentSprite.name).Append(string.Format(CultureInfo.InvariantCulture, " alpha {0:F2}", sprite.color.a));
        // The as-cast gives null when there is no sprite or the sprite is not clipped.
        tk2dClippedSprite clipped = sprite as tk2dClippedSprite;
        if (clipped != null)
            text.Append(string.Format(CultureInfo.InvariantCulture, " fill {0:F2}", clipped.clipTopRight.x));
        tk2dTextMesh mesh = go.GetComponent<tk2dTextMesh>();
        // Newlines are escaped as \n so each object stays on one output line.
        if (mesh != null)
            text.Append(" text \"").Append(mesh.text.Replace("\n", "\\n")).Append('"');
        tk2dSpriteAnimator animator = go.GetComponent<tk2dSpriteAnimator>();
        if (animator != null && animator.CurrentClip != null)
            text.Append(" clip ").Append(animator.CurrentClip.name);
        text.AppendLine();
        foreach (Transform child in go.transform.list_children)
            ShowObject(text, child.gameObject, depth + 1);
    }
}
