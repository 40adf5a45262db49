using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test in a temporary working directory with standard output caught, and then leaves the
/// scene and the static state as it found them.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly string oldDirectory = Environment.CurrentDirectory;
    readonly CultureInfo oldCulture = CultureInfo.CurrentCulture;
    readonly List<GameObject> oldScene = GameObject.scene.ToList();
    readonly TextWriter oldOut = Console.Out;
    readonly float oldTimeScale = Time.timeScale;
    readonly float oldTime = Time.time;
    readonly Vector3 oldMouse = Input.mousePosition;
    readonly Vector2 oldGravity = Physics2D.gravity;
    readonly Vector2 oldG = GravityControl.g;
    readonly bool oldCursorVisible = Cursor.visible;
    readonly CursorLockMode oldLockState = Cursor.lockState;
    readonly ControllerStateFlags oldState = ControllerState._currentState;
    readonly ControllerStateFlags oldPrevState = ControllerState._prevState;
    protected readonly StringWriter output = new StringWriter();
    protected RewindController tool;

    protected SceneTest()
    {
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(output);
    }

    protected void Frames(params string[] lines)
    {
        foreach (var line in lines)
        {
            Program.Frame(tool, line);
        }
    }

    /// <summary>
    /// The example's PNGs, copied into the working directory.
    /// </summary>
    protected static void CopyTextures()
    {
        foreach (var png in new[] { "Timeline.png", "hc.png", "checkEnabled.png", "checkDisabled.png" })
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, png), png);
        }
    }

    /// <summary>
    /// A 47-field recorded line: the root at (0, y), body i at (i, y), all else zero.
    /// </summary>
    protected static string Line(float y)
    {
        var root = new[] { "0", y.ToString(), "0", "0", "0", "0", "1" };
        var positions = Enumerable.Range(0, 6).SelectMany(i => new[] { i.ToString(), y.ToString() });
        return string.Join(",", root.Concat(positions).Concat(Enumerable.Repeat("0", 28)));
    }

    public void Dispose()
    {
        tool?.sw?.Dispose();
        foreach (var gameObject in GameObject.scene.Except(oldScene).ToArray())
        {
            UnityEngine.Object.DestroyImmediate(gameObject);
        }
        var directory = Environment.CurrentDirectory;
        Environment.CurrentDirectory = oldDirectory;
        Directory.Delete(directory, true);
        Console.SetOut(oldOut);
        CultureInfo.CurrentCulture = oldCulture;
        Input.NextFrame(new KeyCode[0]);
        Input.NextFrame(new KeyCode[0]);
        Input.mousePosition = oldMouse;
        Time.timeScale = oldTimeScale;
        Time.time = oldTime;
        Physics2D.gravity = oldGravity;
        GravityControl.g = oldG;
        Cursor.visible = oldCursorVisible;
        Cursor.lockState = oldLockState;
        ControllerState._currentState = oldState;
        ControllerState._prevState = oldPrevState;
    }
}
