using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The start's session for one test: a clean engine, nothing saved, the game's statics as a new process has them.
/// </summary>
public class Play
{
    public readonly StringWriter output = new StringWriter();
    public readonly Session session;

    public Play()
    {
        session = new Session(output);
        GameController.PauseGame(false);
        GlobalInfo.S_b_lastSceneIsTitleOrLevelSelect = false;
    }

    public Play Start(string scene)
    {
        session.Start(scene);
        return this;
    }

    /// <summary>
    /// A level played with that control, once its opening fade is over.
    /// </summary>
    public Play Level(string scene, GameController.CONTROL_TYPE control)
    {
        Save.SetControllerType(control);
        session.Start(scene);
        session.Wait(1.1f);
        return this;
    }

    /// <summary>
    /// Runs the start's commands; none of them may print an error.
    /// </summary>
    public void Run(params string[] commands)
    {
        foreach (string command in commands)
            Assert.True(session.Run(command), command);
        Assert.DoesNotContain("error", output.ToString());
    }

    public void Wait(float seconds)
    {
        session.Wait(seconds);
    }

    /// <summary>
    /// The first component of that type, on the object of that name when one is given, active or not.
    /// </summary>
    public static T Find<T>(string objectName = null) where T : Component
    {
        foreach (GameObject go in EngineHost.list_objects)
        {
            T found = go.GetComponent<T>();
            if (found != null && (objectName == null || go.name == objectName))
                return found;
        }
        return null;
    }

    public static bool Shown(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }
}
