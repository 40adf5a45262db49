/*
 * Runs RewindController in the example scene that Program.BuildScene makes. Each string that
 * Frames passes to Program.Frame holds one frame's keys, and some also hold a mouse position. The
 * tests cover finding the six bodies and loading textures, recording poses to GOI.rec or to a
 * named file, rewinding through recorded poses, and playing a file back from its marked line. They
 * also cover manual moves, choosing a body, the time-scale keys, cursor modes, the overlay and
 * toggle, the raycast line and the public move calls. Each test builds a fresh scene in its own
 * temporary directory.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The tool's jobs, run frame by frame in the example's scene.
/// </summary>
public class RewindControllerTests : SceneTest
{
    [Fact]
    public void StartFindsTheSceneAndLoadsTheTextures()
    {
        // The textures are loaded from the working directory, so they must be copied there before
        // the scene is built.
        CopyTextures();
        tool = Program.BuildScene();

        // This order fixes the indexes that the other tests use: 0 is Player, 1 is Hub, 3 is
        // Handle and 5 is Tip.
        Assert.Equal(new[] { "Player", "Hub", "Slider", "Handle", "PoleMiddle", "Tip" }, tool.rbs.Select(rb => rb.gameObject.name));
        Assert.Same(tool.player.GetComponent<Rigidbody2D>(), tool.playerRb);
        Assert.NotNull(tool.sc);
        Assert.Equal(("mixamorig:Spine1", "mixamorig:Spine2"), (tool.spine1.name, tool.spine2.name));
        Assert.Equal((2, "Particles/Additive"), (tool.raycastDown.positionCount, tool.raycastDown.material.shader.name));
        Assert.Equal(new Vector2(0, -30), GravityControl.g);
        Assert.Equal((478, 77), (tool.timelineTexture.width, tool.timelineTexture.height));
        Assert.Equal((32, 50), (tool.cursorTexture.width, tool.ToggleEnabled.width));
        // The toggle starts out disabled, which hides the angle readout that the overlay test
        // later turns on.
        Assert.Same(tool.ToggleDisabled, tool.CurrentToggleTexture);
    }

    [Fact]
    public void RecordWritesOneLineAStepOnF1()
    {
        // With a comma as the decimal separator too, the file keeps the invariant number form.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        tool = Program.BuildScene();
        // N starts recording; in manual mode W moves the Player, and its bodies with it.
        Frames("N", "M", "W", "W", "F1");
        // While recording is still on, F1 leaves GOI.rec empty; lines only reach the file once a
        // second N stops recording.
        Assert.Equal(0, new FileInfo("GOI.rec").Length);

        Frames("N", "F1");
        var lines = File.ReadAllLines("GOI.rec").Select(l => l.Split(',')).ToArray();
        // Each line has 47 fields: 7 root values, an x,y pair for each of the 6 bodies, and 28
        // more.
        Assert.All(lines, fields => Assert.Equal(47, fields.Length));
        var step = 9.25f * 0.02f;
        // One line per frame from the first N through the first F1. Each W adds 9.25 * 0.02 =
        // 0.185, so the player reads 2, 2, 2.185, 2.37, 2.37.
        var playerY = new[] { 2, 2, 2 + step, 2 + 2 * step, 2 + 2 * step };
        Assert.Equal(playerY.Length, lines.Length);
        for (int i = 0; i < lines.Length; i++)
        {
            // Body i's y is field 8 + 2i, so field 8 is the Player and field 18 is the Tip.
            Assert.Equal(playerY[i], float.Parse(lines[i][8], CultureInfo.InvariantCulture), 4);
            // The Tip, 0.5 below the Player.
            Assert.Equal(playerY[i] - 0.5f, float.Parse(lines[i][18], CultureInfo.InvariantCulture), 4);
        }
        // F1 again with nothing recorded writes nothing.
        tool.FlushWriter_AndSaveRecording();

        // Playback closes the writer and applies the first line; recording again opens a new
        // writer, so F1 saves both lines recorded around the playback.
        Frames("N", "P");
        // Playback applied the first recorded line, which put the Hub at (0, 2.5).
        Assert.Equal(new Vector2(0, 2.5f), tool.rbs[1].position);
        Frames("N", "", "N", "F1");
        Assert.Equal(8, File.ReadAllLines("GOI.rec").Length);
    }

    [Fact]
    public void NewRecordToWritesToTheNamedFile()
    {
        tool = Program.BuildScene();
        tool.Recording = true;
        tool.NewRecordTo("named.rec");
        tool.NewRecordTo("named.rec");
        tool.Recording = false;
        tool.FlushWriter_AndSaveRecording();

        Assert.Equal(2, File.ReadAllLines("named.rec").Length);
        Assert.False(File.Exists("GOI.rec"));
    }

    [Fact]
    public void RewindWalksBackThroughTheRecordedPosesThenStops()
    {
        tool = Program.BuildScene();
        // Keypad - selects the Tip; two W steps move it up while recording.
        Frames("N", "M KeypadMinus", "W", "W", "N");
        var step = 9.25f * 0.02f;
        // Each O frame steps back one recorded pose, newest first: 1.87, 1.685, 1.5 and 1.5 for
        // the frames W, W, M and N.
        foreach (var y in new[] { 1.5f + 2 * step, 1.5f + step, 1.5f, 1.5f })
        {
            Frames("O");
            Assert.True(tool.rewinding);
            Assert.Equal(y, tool.rbs[5].position.y, 4);
        }

        // A fifth O finds no older pose, so it ends the rewind and clears the Rewind flag.
        Frames("O");
        Assert.False(tool.rewinding);
        Assert.False(ControllerState.HasFlag(ControllerStateFlags.Rewind));
    }

    [Fact]
    public void PlaybackAppliesTheFileFromTheMarkedLine()
    {
        // The line marked with "!" is where playback starts, and "# comment" and the empty line
        // are skipped.
        File.WriteAllLines("GOI.rec", new[] { Line(10), "!" + Line(20), "# comment", "", Line(30), Line(40) });
        tool = Program.BuildScene();
        // P pressed in the same frame as O leaves playback off.
        Frames("O P", "");
        Assert.False(tool.playBack);

        // The first step teleports the player to the marked line and stops time.
        Frames("P");
        Assert.Equal(new Vector2(0, 20), (Vector2)tool.player.transform.position);
        Assert.Equal(new Vector3(0, 20, -10), Camera.main.transform.position);
        Assert.Equal(new Vector2(5, 20), tool.rbs[5].position);
        // lineNo counts from zero over every file line, so the marked line is 1. The next applied
        // line is 4, because the comment and the blank line are passed over.
        Assert.Equal(1UL, tool.prevState._lastState.lineNo);
        Assert.Equal(0, Time.timeScale);

        Frames("P LeftBracket");
        Assert.Equal(new Vector2(3, 30), tool.rbs[3].position);
        Assert.Equal(4UL, tool.prevState._lastState.lineNo);

        // The last line moves the bodies from Hub onward to y 40, but playerRb stays at the marked
        // line's (0, 20).
        Assert.Equal(EPlaybackReturnState.PlaybackFinished, tool.PlaybackFixedUpdate());
        Assert.Equal(new Vector2(1, 40), tool.rbs[1].position);
        Assert.Equal(new Vector2(0, 20), tool.playerRb.position);
        Assert.Equal(0, Time.timeScale);

        Frames("");
        Assert.False(tool.playBack);
    }

    [Fact]
    public void ManualControlMovesAndTurnsTheSelectedBody()
    {
        tool = Program.BuildScene();
        ControllerState.Set(ControllerStateFlags.Recording);
        tool.rbs[3].velocity = new Vector2(1, 1);
        tool.rbs[3].angularVelocity = 5;

        Frames("M");
        // M replaces the Recording flag with Manual alone and stops the selected body (index 3).
        Assert.Equal(ControllerStateFlags.Manual, ControllerState._currentState);
        Assert.Equal((Vector2.zero, 0f), (tool.rbs[3].velocity, tool.rbs[3].angularVelocity));

        Frames("W");
        Assert.Equal(2 + 9.25f * 0.02f, tool.playerRb.position.y, 4);
        Frames("Alpha1");
        Assert.Equal(170, tool.playerRb.rotation, 3);
        Frames("UpArrow");
        // UpArrow moves the Slider, body 2, up to a local y of 0.51.
        Assert.Equal(0.51f, tool.rbs[2].transform.localPosition.y, 4);

        // A second M leaves manual mode, so the following W no longer moves the player.
        Frames("M", "W");
        Assert.False(ControllerState.HasFlag(ControllerStateFlags.Manual));
        Assert.Equal(2 + 9.25f * 0.02f, tool.playerRb.position.y, 4);
    }

    [Fact]
    public void KeypadCyclesThroughTheSixBodies()
    {
        tool = Program.BuildScene();
        // The index wraps both ways: down from 0 gives 5, and up from 5 gives 0.
        Frames("KeypadMinus");
        Assert.Equal(5u, tool.RigidbodyIndex);
        Frames("KeypadPlus");
        Assert.Equal(0u, tool.RigidbodyIndex);
    }

    [Fact]
    public void KeysSteerTime()
    {
        tool = Program.BuildScene();
        // From a scale of 1, RightBracket pauses (0). Pressed again in a later frame, it moves the
        // scale to 0.02.
        Frames("RightBracket");
        Assert.Equal(0, Time.timeScale);
        Frames("", "RightBracket");
        Assert.Equal(0.02f, Time.timeScale);
        Frames("LeftBracket");
        Assert.Equal(1, Time.timeScale);
        Frames("KeypadMultiply");
        // KeypadMultiply scales by 1.25, and KeypadDivide undoes it.
        Assert.Equal(1.25f, Time.timeScale);
        Frames("KeypadDivide");
        Assert.Equal(1, Time.timeScale);

        Frames("RightBracket", "N");
        Assert.True(tool.Recording);
        Assert.Equal(0.02f, Time.timeScale);
    }

    [Fact]
    public void CursorModeAndCursorOnTip()
    {
        tool = Program.BuildScene();
        // Mouse1 frees and shows the cursor and pauses the player's input until a later time. The
        // next frame locks and hides it again.
        Frames("Mouse1");
        Assert.Equal((true, CursorLockMode.None), (Cursor.visible, Cursor.lockState));
        Assert.True(tool.player.GetComponent<PlayerControl>().inputPausedUntil > Time.time);

        Frames("");
        Assert.Equal((false, CursorLockMode.Locked), (Cursor.visible, Cursor.lockState));

        Frames("C");
        // C puts the fake cursor on the Tip, at (2.5, 1.5).
        Assert.Equal(new Vector3(2.5f, 1.5f, 0), tool.player.GetComponent<PlayerControl>().fakeCursor.position);
    }

    [Fact]
    public void OverlayShowsTheStatusAndTheToggleShowsTheAngles()
    {
        CopyTextures();
        File.WriteAllLines("GOI.rec", new[] { Line(1), Line(2), Line(3) });
        tool = Program.BuildScene();
        Frames("P");
        // While the toggle is disabled, the overlay prints the status line and draws the timeline
        // but no angles.
        Assert.Contains("Recording: false | Playback: true | Manual: false | RbIdx: 0.Name=Player | Scale: 1-0.02", output.ToString());
        Assert.Contains("[texture 478x77 at 960,540]", output.ToString());
        Assert.DoesNotContain("Player.rbAngle", output.ToString());

        // The toggle's rect is 45..95 by 100..150 from the top; the mouse's y counts from the bottom.
        Frames("P Mouse0 70,955");
        // Clicking inside the toggle's rect switches it to enabled, and the angle readout appears.
        Assert.Same(tool.ToggleEnabled, tool.CurrentToggleTexture);
        Assert.Contains("Player.rbAngle = 0", output.ToString());
    }

    [Fact]
    public void RaycastLineIsRedOnlyWithTerrainWithinTwoBelowTheTip()
    {
        tool = Program.BuildScene();
        Frames("");
        Assert.Equal(Color.red, tool.raycastDown.startColor);
        // The line runs 2 units straight down from the Tip at (2.5, 1.5), so it ends at y -0.5,
        // below the terrain.
        Assert.Equal(new Vector3(2.5f, -0.5f, 0), tool.raycastDown.GetPosition(1));

        // The terrain's top is at 0.5: from 2.6 the line ends above it.
        tool.rbs[5].MovePosition(new Vector2(2.5f, 2.6f));
        Frames("");
        Assert.Equal(Color.green, tool.raycastDown.endColor);
    }

    [Fact]
    public void PublicCallsMoveAndPushTheSelectedBody()
    {
        tool = Program.BuildScene();
        tool.RigidbodyIndex = 5;
        tool.Player_MovePosition(new Vector2(1, 0));
        // Moves are relative by default: (2.5, 1.5) + (1, 0) gives (3.5, 1.5). With relative
        // false, the given point is used as it is.
        Assert.Equal(new Vector2(3.5f, 1.5f), tool.rbs[5].position);
        tool.Player_MovePosition(new Vector2(1, 1), relative: false);
        Assert.Equal(new Vector2(1, 1), tool.rbs[5].position);

        tool.Player_AddLinearVelocitiesFromInput(0);
        Assert.Equal(Vector2.zero, tool.rbs[5].velocity);
        tool.Player_AddLinearVelocitiesFromInput(-1, Horizontal: false);
        // An input of -1 on the vertical axis gives a velocity of (0, -100), and an input of 0
        // leaves the velocity at zero.
        Assert.Equal(new Vector2(0, -100), tool.rbs[5].velocity);

        var cursor = tool.player.GetComponent<PlayerControl>().fakeCursor;
        Input.NextFrame(new[] { KeyCode.UpArrow });
        tool.HandleCursorFramestepIntervals(cursor, null);
        // At a scale of 1, the held UpArrow leaves the cursor where it is. Only with time stopped
        // does it step the cursor by 0.01 in y and -0.4 in z.
        Assert.Equal(new Vector3(0, 0, 0), cursor.position);
        Time.timeScale = 0;
        tool.HandleCursorFramestepIntervals(cursor, null);
        Assert.Equal(new Vector3(0, 0.01f, -0.4f), cursor.position);
    }
}
