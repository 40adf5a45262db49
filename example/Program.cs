using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for RewindController. It builds the scene that the tool
/// needs, then runs one frame per line of standard input. A line's words are the keys held in that
/// frame by their KeyCode names; a word x,y puts the mouse there.
/// </summary>
public static class Program
{
    const float FrameTime = 0.02f;
    static float accumulated;

    public static void Main()
    {
        var tool = BuildScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Frame(tool, line);
        }
    }

    /// <summary>
    /// The Player with its five bodies below it in ERBIndex order, the spine objects, the Saviour,
    /// the main camera, and a terrain box under the tip; then the tool, awake and started.
    /// </summary>
    public static RewindController BuildScene()
    {
        accumulated = 0;
        var player = new GameObject("Player");
        player.transform.position = new Vector3(0, 2, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<PlayerControl>().fakeCursor = new GameObject("FakeCursor").transform;
        var bodies = new[] { "Hub", "Slider", "Handle", "PoleMiddle", "Tip" };
        var offsets = new[] { new Vector2(0, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(1, 0.5f), new Vector2(1.75f, 0), new Vector2(2.5f, -0.5f) };
        for (int i = 0; i < bodies.Length; i++)
        {
            var body = new GameObject(bodies[i]);
            body.AddComponent<Rigidbody2D>();
            body.transform.parent = player.transform;
            body.transform.localPosition = offsets[i];
        }
        new GameObject("mixamorig:Spine1");
        new GameObject("mixamorig:Spine2");
        new GameObject("Saviour").AddComponent<Saviour>();
        var camera = new GameObject("Main Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraControl>();
        // Layer 8 is Terrain. The box spans x 2 to 6 with its top at y 0.5, 1 below the tip.
        var terrain = new GameObject("Terrain") { layer = 8 };
        terrain.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
        terrain.transform.position = new Vector3(4, 0, 0);

        var tool = new GameObject("RewindController").AddComponent<RewindController>();
        Run(tool.Awake);
        Run(tool.Start);
        return tool;
    }

    /// <summary>
    /// One frame: Update, the fixed steps that the time scale gives, then OnGUI.
    /// </summary>
    public static void Frame(RewindController tool, string line)
    {
        var keys = new List<KeyCode>();
        foreach (var word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            var xy = word.Split(',');
            if (xy.Length == 2)
            {
                Input.mousePosition = new Vector3(float.Parse(xy[0]), float.Parse(xy[1]), 0);
            }
            else
            {
                keys.Add(Enum.Parse<KeyCode>(word));
            }
        }
        Input.NextFrame(keys);
        Run(tool.Update);
        var scaledFrameTime = FrameTime * Time.timeScale;
        accumulated += scaledFrameTime;
        while (accumulated >= Time.fixedDeltaTime)
        {
            accumulated -= Time.fixedDeltaTime;
            Run(tool.FixedUpdate);
        }
        Time.time += scaledFrameTime;
        Run(tool.OnGUI);
    }

    /// <summary>
    /// As the engine does, an exception from a callback is printed and the run goes on.
    /// </summary>
    static void Run(Action callback)
    {
        try
        {
            callback();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }
}
