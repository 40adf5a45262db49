/*
 * Records, rewinds and replays the physics state of the player's linked rigidbodies, and adds
 * debug keys for manual movement, time scaling and frame stepping. Each physics step FixedUpdate
 * runs manual control first. It then either applies the newest snapshot from timeStates to rewind,
 * or records a snapshot line while Recording is on and, while playBack is set, applies the next
 * parsed state from playbackState. Recorded lines are held in memory and written to GOI.rec when
 * F1 is pressed with recording off. Playback parses that file once, starting at a line marked with
 * '!' if one exists. Start must run first: it finds the player, its bodies, the Saviour and the
 * buffers that the other methods use.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using System.Linq;
using System.Text;

#pragma warning disable CS0472

public class RewindController : MonoBehaviour
{
    public FileStream recordOutput;
    /// <summary>
    /// True from StartRewind until StopRewind. While set, FixedUpdate runs only manual control and
    /// Rewind, so no recording or playback happens.
    /// </summary>
    public bool rewinding = false;
    public Rigidbody2D[] rbs;
    /// <summary>
    /// Snapshots for rewinding, newest at index 0. NewRecord inserts at the front and Rewind
    /// consumes from the front, so rewinding walks backward through time.
    /// </summary>
    private List<TimeState> timeStates;
    public GameObject player;
    public bool playBack = false;
    /// <summary>
    /// States parsed from the recording file, oldest at index 0. Playback removes the front entry
    /// each physics step.
    /// </summary>
    List<SaveState> playbackState;
    /// <summary>
    /// Set once the file has been parsed, so later playback presses resume the remaining queue
    /// instead of reading the file again. Only InitializeControllerStates clears it.
    /// </summary>
    bool readRecording = false;
    public GameObject spine1;
    public GameObject spine2;
    public Vector2 OldGravity;
    public Saviour sc;
    public Rigidbody2D playerRb;
    public StreamWriter sw;
    public StringBuilder sb;
    public Texture2D timelineTexture;
    public bool Framestep;
    public ControllerState cState;
    /// <summary>
    /// Index of the body moved by manual control, kept in 0 to 5 by the keypad plus and minus keys.
    /// OnGUI checks it against rbs.Length before reading a name.
    /// </summary>
    public uint RigidbodyIndex;
    /// <summary>
    /// Holds the last state applied by Playback, whose line number OnGUI shows as the current
    /// frame.
    /// </summary>
    public LastStateIntermediateData prevState;
    /// <summary>
    /// Fixed time step captured in Start. The time-stepping keys add it to Time.timeScale.
    /// </summary>
    public float OldFixedDelta;
    public LineRenderer raycastDown;
    public RaycastHit2D downHit;
    public int TerrainMask;
    public GameObject lineObject;
    public FileInfo fileInfo;
    public List<Collision2D> collisionPoints;
    public bool pauseOnCollision = false;
    public long collisionPointIndex = -1;
    public float zCursor = 0f;
    public Texture2D cursorTexture;
    public bool CursorMode = false;

    public Texture2D CurrentToggleTexture;
    public Texture2D ToggleEnabled;
    public Texture2D ToggleDisabled;

    public bool bVerbose;
    public bool DebugVerbosity = false;
    public FloatSlider[] HammerSliderAxis;

    public bool DeleteRecordingOnRestart = false;
    /// <summary>
    /// Recorded lines wait here until FlushWriter_AndSaveRecording writes them, so nothing reaches
    /// the file while recording is on.
    /// </summary>
    public List<string> LinesToFlush;

    public PlayerControl _pc;
    public bool bDesynchMoveFix;
    /// <summary>
    /// Counts applied playback states, starting at -1 so OnGUI shows -1 before any playback.
    /// </summary>
    public long playbackStateIndex;

    public void Awake()
    {
    }

    /// <summary>
    /// Resets all controller state and sets gravity, copying it into GravityControl.g. The last
    /// three calls fill fields the per-frame handlers read: InitializeSomeStates finds the player,
    /// its bodies and the ray line, and InitializeControllerStates creates the line builder and
    /// finds the Saviour that NewRecord needs.
    /// </summary>
    public void Start()
    {
        bVerbose = true;
        /* Set Gravity to 0 */
        Physics2D.gravity = new Vector2(0, 0);
        // The zero gravity set on the line before is overwritten here, so only (0, -30) takes
        // effect.
        Physics2D.gravity = new Vector2(0, -30);
        GravityControl.g = Physics2D.gravity;
        HackFixedUpdateCount = 0;
        GlobalGotoChecked = false;
        bDesynchMoveFix = false;
        LinesToFlush = new List<string>();
        DeleteRecordingOnRestart = false;
        CurrentToggleTexture = null;
        ToggleDisabled = null;
        ToggleEnabled = null;
        CursorMode = false;
        zCursor = 0f;
        pauseOnCollision = false;
        collisionPointIndex = -1;
        collisionPoints = new List<Collision2D>();
        // Refers to the same GOI.rec that NewRecord writes and NewStartPlayback reads.
        fileInfo = new FileInfo("GOI.rec");
        sw = null;
        recordOutput = null;
        // Mask for the layer named Terrain; Update's raycast hits only colliders on it.
        TerrainMask = LayerMask.GetMask(new[] { "Terrain" });
        OldFixedDelta = Time.fixedDeltaTime;
        prevState = new LastStateIntermediateData(null, string.Empty);
        cState = new ControllerState();
        RigidbodyIndex = 0;
        ControllerState.Clear();
        timelineTexture = null;
        cursorTexture = null;
        if (fileInfo.Exists && DeleteRecordingOnRestart)
        {
            fileInfo.Delete();
        }
        LoadTextures();
        InitializeControllerStates();
        InitializeSomeStates();
    }

    /// <summary>
    /// Freezes the bodies and raises the Rewind flag. FixedUpdate then hands each step to
    /// RewindFixedUpdate until O is released or the snapshots run out.
    /// </summary>
    public void StartRewind()
    {
        rewinding = true;
        ControllerState.Set(ControllerStateFlags.Rewind);
        foreach (Rigidbody2D rbToSleep in rbs)
        {
            rbToSleep.Sleep();
        }
    }
    /// <summary>
    /// Clears rewind mode and wakes the bodies without changing their velocities, so motion
    /// continues from wherever rewinding left them.
    /// </summary>
    public void StopRewind()
    {
        rewinding = false;
        ControllerState.Unset(ControllerStateFlags.Rewind);
        foreach (Rigidbody2D rbToWake in rbs)
        {
            rbToWake.WakeUp();
        }
    }

    /// <summary>
    /// Runs once per rendered frame: draws the tip ray, then reads the debug keys. Most keys only
    /// flip fields that FixedUpdate acts on at the next physics step.
    /// </summary>
    public void Update()
    {
        /* Raycast outputs */
        var origin = rbs[(int)ERBIndex.Tip].transform.position;
        // The end point of the drawn line, 2 units below the body recorded as tip. That matches the
        // ray length.
        var lineEnd = origin;
        lineEnd.y -= 2f;
        // Hits only terrain within 2 units straight below the tip, and the result is kept in
        // downHit.
        downHit = Physics2D.Raycast(origin, Vector2.down, 2f, TerrainMask);
        if (downHit.collider != null)
        {
            /* terrain found red */
            raycastDown.SetColors(Color.red, Color.red);
        }
        else
        {
            /* green */
            raycastDown.SetColors(Color.green, Color.green);
        }

        /* Raycast line setup */
        raycastDown.SetPosition(0, origin);
        raycastDown.SetPosition(1, lineEnd);

        /* Cursor mode handling */
        HandleCursorMode();

        // C moves the fake cursor onto the tip body. The PlayerControl reference is fetched fresh
        // on each press.
        if (Input.GetKeyDown(KeyCode.C))
        {
            _pc = player.GetComponent<PlayerControl>();
            _pc.fakeCursor.position = rbs[(int)ERBIndex.Tip].transform.position;
        }
        // FlushWriter_AndSaveRecording does nothing while Recording is on, so recording must be
        // stopped with N before F1 writes anything.
        if (Input.GetKeyDown(KeyCode.F1))
        {
            FlushWriter_AndSaveRecording();
        }

        // Rewinding lasts only while O is held: key down starts it, key up stops it.
        if (Input.GetKeyDown(KeyCode.O))
        {
            StartRewind();
        }
        if (Input.GetKeyUp(KeyCode.O))
        {
            StopRewind();
        }
        // Playback is held the same way: press starts or resumes it, release pauses it.
        // FixedUpdate checks the same keys, so one press may call NewStartPlayback more than once;
        // the readRecording check keeps the file from being parsed twice.
        if((Input.GetKeyDown(KeyCode.P)) || (Input.GetKeyDown(KeyCode.Space)))
        {
            NewStartPlayback();
        }
        if ((Input.GetKeyUp(KeyCode.P)) || (Input.GetKeyUp(KeyCode.Space)))
        {
            StopPlayback();
        }
        // N toggles Recording. When recording resumes while time is stopped, the scale is raised
        // by one fixed step so physics runs again. With a fixed step of 0.02 the scale becomes
        // 0.02, a slow crawl rather than normal speed.
        if (Input.GetKeyDown(KeyCode.N))
        {
            ControllerState.Set(ControllerStateFlags.Recording);
            Recording = !Recording;
            if ((Recording == true) && (Time.timeScale == 0))
            {
                Time.timeScale += OldFixedDelta;
            }
        }
        // Cycles the selected body forward, wrapping 5 back to 0.
        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            RigidbodyIndex = (RigidbodyIndex + 1) % 6;
        }
        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            // Adding 5 modulo 6 steps back by one without going below zero on the unsigned index:
            // 0 becomes 5, 3 becomes 2.
            RigidbodyIndex = (RigidbodyIndex + 5) % 6;
        }
        // M toggles manual mode. Leaving it wakes each body with velocities zeroed and returns, so
        // the remaining keys are not read this frame.
        if (Input.GetKeyDown(KeyCode.M))
        {
            if (ControllerState.HasFlag(ControllerStateFlags.Manual))
            {
                WakeAll(true);
                ControllerState.Unset(ControllerStateFlags.Manual);
                return;
            }
            else
            {
                SleepAll(true);
                // Entering manual mode clears all other flags first, so Manual is the only flag
                // left set, and the bodies are put to sleep and stopped.
                ControllerState.Clear();
                ControllerState.Set(ControllerStateFlags.Manual);
            }
        }
        if (Input.GetKeyDown(KeyCode.KeypadMultiply))
        {
            // Each press changes the time scale by a quarter, up here and down on the next key.
            Time.timeScale += .25f;
        }
        if (Input.GetKeyDown(KeyCode.KeypadDivide))
        {
            Time.timeScale -= .25f;
        }
        // Left bracket ends frame stepping and restores normal speed.
        if (Input.GetKeyDown(KeyCode.LeftBracket))
        {
            Framestep = false;
            Time.timeScale = 1f;
        }
        if (Input.GetKeyDown(KeyCode.RightBracket))
        {
            // When neither Framestep nor pauseOnCollision is set, a press stops time and enters
            // frame stepping. Otherwise each press raises the scale by OldFixedDelta, so with 0.02
            // repeated presses give 0.02, 0.04, 0.06 and so on, until left bracket resets it to 1.
            if (Framestep || pauseOnCollision)
            {
                // Normal time
                Time.timeScale += OldFixedDelta;
            }
            else
            {
                // Stop time
                Time.timeScale = 0f;
                Framestep = true;
            }
        }
    }
    /// <summary>
    /// Called by FixedUpdate only while rewinding; applies one snapshot per physics step.
    /// </summary>
    public void RewindFixedUpdate()
    {
        // Fixed updates
        if (rewinding == true)
        {
            Rewind();
            return;
        }
    }
    /// <summary>
    /// Applies the newest remaining snapshot to the player's child bodies and drops it, so each
    /// physics step moves one recorded step back. Saved velocities are passed to AddTorque and
    /// AddForce, not assigned. When no snapshots remain, rewinding stops even if O is still held.
    /// </summary>
    public void Rewind()
    {
        if (timeStates.Count > 0)
        {
            var state = timeStates[0];
            // Body i receives entry i of each saved array, so the saved order must follow this
            // child order.
            var rbs = player.transform.GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < rbs.Length; i++)
            {
                rbs[i].MovePosition(state.saveState.rbPositions[i]);
                rbs[i].MoveRotation(state.saveState.rbAngles[i]);
                rbs[i].AddTorque(state.saveState.rbAngularVelocities[i]);
                rbs[i].AddForce(state.saveState.rbLinearVelocities[i]);
            }
            timeStates.RemoveAt(0);
        }
        else
        {
            StopRewind();
        }
    }

    /// <summary>
    /// Pauses playback and wakes the bodies, keeping their velocities. The parsed queue and
    /// readRecording are left as they are, so the next press resumes where it stopped.
    /// </summary>
    public void StopPlayback()
    {
        playBack = false;
        ControllerState.Unset(ControllerStateFlags.Playback);
        WakeAll(false);
    }

    public bool Recording;
    /// <summary>
    /// Draws the status line on each GUI event while bVerbose is on, which Start sets.
    /// </summary>
    public void OnGUI()
    {
        if (bVerbose == false)
        {
            return;
        }

        var manual = ControllerState.HasFlag(ControllerStateFlags.Manual);
        // lastState is null until Playback has applied a state; after that its line number
        // replaces playbackStateIndex as the frame shown.
        var lastState = prevState._lastState;
        // The cast gives both branches of the frame value the type long, matching
        // playbackStateIndex.
        string message = string.Format("Recording: {0} | Playback: {1} | Manual: {2} | RbIdx: {3}.Name={4} | Scale: {5}-{6} | Current Frame/Line # {7}\n \n V:({8},{9}) ", 
            (Recording == true) ? "true" : "false",
            (playBack == true) ? "true" : "false",
            (manual == true) ? "true" : "false",
            RigidbodyIndex,
            (rbs.Length > RigidbodyIndex) ? rbs[RigidbodyIndex].gameObject.name : "fuck u say?",
            Time.timeScale, Time.fixedDeltaTime,
            (lastState != null) ? (long)lastState.lineNo : playbackStateIndex,
            playerRb.velocity.x,
            playerRb.velocity.y
            );
        GUI.Label(
            new Rect(50, 50, 400, 500),
            message
            );

        if (timelineTexture != null)
        {
            // The timeline image is drawn with its top-left corner at the screen centre, at a
            // fixed 478 by 77 size.
            GUI.DrawTexture(new Rect(Screen.width/2, Screen.height/2, 478, 77), timelineTexture);
        }
        
        HandleToggles();
        // With debug verbosity on, shows the angles of the next state waiting in the queue, not
        // the one last applied, plus the momentum and acceleration computed in
        // PlaybackFixedUpdate. The six labels follow the body order NewRecord writes: player, hub,
        // slider, handle, pole middle, tip.
        if (DebugVerbosity)
        {
            
            currentStepState = (playbackState.Count > 0) ? playbackState[0] : null;
            if (currentStepState != null)
            {

                string angles = string.Format(
"Player.rbAngle = {0}\n Hub.rbAngle = {1}\n Slider.rbAngle = {2}\n Handle.rbAngle {3}\n PoleMiddle.rbAngle {4}\n Tip.rbAngle {5}\n p: {6}\n a: {7}",
                    currentStepState.rbAngles[0],
                    currentStepState.rbAngles[1],
                    currentStepState.rbAngles[2],
                    currentStepState.rbAngles[3],
                    currentStepState.rbAngles[4],
                    currentStepState.rbAngles[5],
                    psii.p, psii.a
                    );
                GUI.Label(
                    new Rect(50, 150, 1000, 500),
                    angles
                    );
            }
        }
    }
    /// <summary>
    /// Called on each physics step not spent rewinding, and does nothing unless Recording is on. It
    /// snapshots the bodies through the Saviour, formats one comma-separated line, queues it in
    /// LinesToFlush, and pushes the snapshot to the front of timeStates for Rewind.
    /// </summary>
    public void NewRecord()
    {
        if (Recording == true)
        {
            if (recordOutput == null)
            {
                // Opened on the first recorded step. OpenOrCreate starts writing at byte 0, so the
                // seek to the end is what makes new lines append rather than overwrite.
                recordOutput = new FileStream("GOI.rec", FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite);
                if (recordOutput.Length > 0)
                {
                    recordOutput.Seek(0, SeekOrigin.End);
                }
                sw = new StreamWriter(recordOutput);
            }

            var save = sc.Save();

            // Invariant culture keeps '.' as the decimal mark. In a culture that writes 1.5 as
            // 1,5, each number would split into two fields and shift every later field.
            var root = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},",
                player.transform.position.x,
                player.transform.position.y,
                player.transform.position.z,
                player.transform.rotation.x,
                player.transform.rotation.y,
                player.transform.rotation.z,
                player.transform.rotation.w);

            // Line layout: 7 player transform values, then x,y for the six bodies (fields 7 to
            // 18), six linear velocities (19 to 30), six angular velocities (31 to 36), six angles
            // (37 to 42), then the four joint values. NewStartPlayback reads fields 0 to 42 in
            // this order.
            var root_pos = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                (save.rbPositions[0].x), (save.rbPositions[0].y));
            var hub_pos = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                (save.rbPositions[1].x), (save.rbPositions[1].y));
            var slider_pos = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                (save.rbPositions[2].x), (save.rbPositions[2].y));
            var handle_pos = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                (save.rbPositions[3].x), (save.rbPositions[3].y));
            var polemiddle_pos = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                (save.rbPositions[4].x), (save.rbPositions[4].y));
            var tip_pos = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                (save.rbPositions[5].x), (save.rbPositions[5].y));

            var root_velocity = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                save.rbLinearVelocities[0].x, save.rbLinearVelocities[0].y);
            var hub_velocity = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                save.rbLinearVelocities[1].x, save.rbLinearVelocities[1].y);
            var slider_velocity = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                save.rbLinearVelocities[2].x, save.rbLinearVelocities[2].y);
            var handle_velocity = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                save.rbLinearVelocities[3].x, save.rbLinearVelocities[3].y);
            var polemiddle_velocity = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                save.rbLinearVelocities[4].x, save.rbLinearVelocities[4].y);
            var tip_velocity = string.Format(CultureInfo.InvariantCulture, "{0},{1},",
                save.rbLinearVelocities[5].x, save.rbLinearVelocities[5].y);

            // Angular velocities come before angles here, and the reader parses them in the same
            // order; changing either side alone would mix the two.
            var root_aVelocity = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngularVelocities[0]);
            var hub_aVelocity = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngularVelocities[1]);
            var slider_aVelocity = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngularVelocities[2]);
            var handle_aVelocity = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngularVelocities[3]);
            var polemiddle_aVelocity = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngularVelocities[4]);
            var tip_aVelocity = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngularVelocities[5]);


            var root_angle = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngles[0]);
            var hub_angle = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngles[1]);
            var slider_angle = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngles[2]);
            var handle_angle = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngles[3]);
            var polemiddle_angle = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngles[4]);
            var tip_angle = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.rbAngles[5]);

            var hingejoint_postition = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.hingePos);
            var hingejoint_velocity = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.hingeVel);
            var sliderjoint_velocity = string.Format(CultureInfo.InvariantCulture, "{0},",
                save.sliderVel);
            // The last field has no trailing comma, unlike the earlier ones.
            var sliderjoint_position = string.Format(CultureInfo.InvariantCulture, "{0}",
                save.sliderPos);

            sb.Append(root);
            sb.Append(root_pos);
            sb.Append(hub_pos);
            sb.Append(slider_pos);
            sb.Append(handle_pos);
            sb.Append(polemiddle_pos);
            sb.Append(tip_pos);

            sb.Append(root_velocity);
            sb.Append(hub_velocity);
            sb.Append(slider_velocity);
            sb.Append(handle_velocity);
            sb.Append(polemiddle_velocity);
            sb.Append(tip_velocity);

            sb.Append(root_aVelocity);
            sb.Append(hub_aVelocity);
            sb.Append(slider_aVelocity);
            sb.Append(handle_aVelocity);
            sb.Append(polemiddle_aVelocity);
            sb.Append(tip_aVelocity);

            sb.Append(root_angle);
            sb.Append(hub_angle);
            sb.Append(slider_angle);
            sb.Append(handle_angle);
            sb.Append(polemiddle_angle);
            sb.Append(tip_angle);

            sb.Append(hingejoint_postition);
            sb.Append(hingejoint_velocity);
            sb.Append(sliderjoint_velocity);
            sb.Append(sliderjoint_position);

            // The line is only buffered here; it reaches the file when
            // FlushWriter_AndSaveRecording runs.
            LinesToFlush.Add(sb.ToString());
            

            // Setting Length to 0 empties the shared builder so the next step's line starts fresh,
            // while keeping its capacity.
            sb.Length = 0;
            
            // Front insertion keeps the newest snapshot first for Rewind.
            timeStates.Insert(0, new TimeState(save));
        }
    }

    public bool GlobalGotoChecked = false;

    public SaveState currentStepState;
    /// <summary>
    /// Starts or resumes playback. It turns recording off and refuses to start while rewinding.
    /// Only on the first call does it close any open writer and parse GOI.rec into playbackState;
    /// later calls just set playBack, since readRecording is already true.
    /// </summary>
    public void NewStartPlayback()
    {
        if (Recording == true)
        {
            Recording = false;
        }
        if (rewinding == true)
        {
            return;
        }
        playBack = true;
        ControllerState.Set(ControllerStateFlags.Playback);
        if (readRecording == true)
        { return; }
        if (sw != null)
        {
            if (sw.BaseStream != null)
            {
                // Closing the writer also closes recordOutput. Lines still in LinesToFlush stay in
                // memory and are not written here.
                sw.Close();
                sw = null;
                recordOutput = null;
            }
        }

        // File.ReadAllLines throws if GOI.rec does not exist, for example before anything has been
        // flushed.
        var lines = (File.ReadAllLines("GOI.rec").ToList());
        // Find returns the first line starting with '!', or null when there is none; IndexOf(null)
        // then gives -1, since the list holds no null lines.
        int goto_line = lines.IndexOf(lines.Find(x => (x.StartsWith("!"))));
        if (goto_line != -1)
        {
            // Replace strips every '!' in that line. The lines before it are dropped so playback
            // begins at the marked line, and GlobalGotoChecked tells Playback to teleport the
            // player to this first state.
            lines[goto_line] = lines[goto_line].Replace("!", "");
            lines.RemoveRange(0, goto_line);
            GlobalGotoChecked = true;
        }

        for (int i = 0; i < lines.Count; i++)
        {
            // Lines starting with '#' or ';', and empty lines, are skipped, but i still counts
            // them, so the index stays tied to line positions in the file.
            if (
                    (lines[i].StartsWith("#") == false)
                    && (lines[i].StartsWith(";") == false)
                    && (string.IsNullOrEmpty(lines[i]) == false)
                )
            {
                // The index is the line's number in the file: with a marker, i counts from the
                // marked line.
                uint _index = (uint)(GlobalGotoChecked ? (i + goto_line) : i);
                var ss = SaveState.Create(true, rbs, _index);
                // Fields are read by position. A line with fewer than 43 fields throws an index
                // error and a non-numeric field throws a format error, ending the parse; fields
                // after index 42 are not read.
                var split = lines[i].Split(',');

                /* root-player */
                Vector3 player_position = new Vector3();
                Quaternion player_rotation = new Quaternion();

                Vector2[] rbPositions = new Vector2[6];
                Vector2[] rbLinearVelocities = new Vector2[6];
                float[] rbAngles = new float[6];
                float[] rbAngularVelocities = new float[6];
                player_position.x = float.Parse(split[0], CultureInfo.InvariantCulture);
                player_position.y = float.Parse(split[1], CultureInfo.InvariantCulture);
                player_position.z = float.Parse(split[2], CultureInfo.InvariantCulture);
                player_rotation.x = float.Parse(split[3], CultureInfo.InvariantCulture);
                player_rotation.y = float.Parse(split[4], CultureInfo.InvariantCulture);
                player_rotation.z = float.Parse(split[5], CultureInfo.InvariantCulture);
                player_rotation.w = float.Parse(split[6], CultureInfo.InvariantCulture);
                // j walks through the fields from index 7 on, in the order NewRecord wrote them.
                int j = 7;
                for (int x = 0; x < 6; x++)
                {
                    rbPositions[x].x = float.Parse(split[j++], CultureInfo.InvariantCulture);
                    rbPositions[x].y = float.Parse(split[j++], CultureInfo.InvariantCulture);
                }
                for (int x = 0; x < 6; x++)
                {
                    rbLinearVelocities[x].x = float.Parse(split[j++], CultureInfo.InvariantCulture);
                    rbLinearVelocities[x].y = float.Parse(split[j++], CultureInfo.InvariantCulture);
                }
                for (int x = 0; x < 6; x++)
                {
                    rbAngularVelocities[x] = float.Parse(split[j++], CultureInfo.InvariantCulture);
                }
                for (int x = 0; x < 6; x++)
                {
                    rbAngles[x] = float.Parse(split[j++], CultureInfo.InvariantCulture);
                }

                // The parsed values are copied into the SaveState's own arrays.
                ss.rbPositions[0] = rbPositions[0];
                ss.rbPositions[1] = rbPositions[1];
                ss.rbPositions[2] = rbPositions[2];
                ss.rbPositions[3] = rbPositions[3];
                ss.rbPositions[4] = rbPositions[4];
                ss.rbPositions[5] = rbPositions[5];

                ss.rbAngles[0] = rbAngles[0];
                ss.rbAngles[1] = rbAngles[1];
                ss.rbAngles[2] = rbAngles[2];
                ss.rbAngles[3] = rbAngles[3];
                ss.rbAngles[4] = rbAngles[4];
                ss.rbAngles[5] = rbAngles[5];

                ss.rbAngularVelocities[0] = rbAngularVelocities[0];
                ss.rbAngularVelocities[1] = rbAngularVelocities[1];
                ss.rbAngularVelocities[2] = rbAngularVelocities[2];
                ss.rbAngularVelocities[3] = rbAngularVelocities[3];
                ss.rbAngularVelocities[4] = rbAngularVelocities[4];
                ss.rbAngularVelocities[5] = rbAngularVelocities[5];

                ss.rbLinearVelocities[0] = rbLinearVelocities[0];
                ss.rbLinearVelocities[1] = rbLinearVelocities[1];
                ss.rbLinearVelocities[2] = rbLinearVelocities[2];
                ss.rbLinearVelocities[3] = rbLinearVelocities[3];
                ss.rbLinearVelocities[4] = rbLinearVelocities[4];
                ss.rbLinearVelocities[5] = rbLinearVelocities[5];

                ss.playerPos = player_position;
                ss.playerRot = player_rotation;

                playbackState.Add(ss);
            }
        }
        // Marks the file as parsed even when no line produced a state.
        readRecording = true;
    }

    #region Input
    /// <summary>
    /// Called from FixedUpdate before the rewind check, and does nothing unless Manual is set.
    /// </summary>
    public void ManualControlFixedUpdate()
    {
        if (ControllerState.HasFlag(ControllerStateFlags.Manual))
        {
            HandleManualControl();
        }
    }

    /// <summary>
    /// With a fixed step of 0.02, each step of a held key moves the body 9.25 × 0.02 = 0.185 units.
    /// </summary>
    const float FORCE_SCALAR = 9.25f;

    /// <summary>
    /// Moves the selected body by pos from its current position, or to pos when relative is false.
    /// MovePosition carries it there on the next physics step.
    /// </summary>
    public void Player_MovePosition(Vector2 pos, bool relative = true)
    {
        Vector2 currentPosition = rbs[RigidbodyIndex].position;
        Vector2 newPosition = relative ? (currentPosition + pos) : pos;
        rbs[RigidbodyIndex].MovePosition(newPosition);
    }

    /// <summary>
    /// Held keys are read on each physics step: W, A, S and D move the selected body, 1 and 2 turn
    /// it, and the arrows shift the slider unless pauseOnCollision is set.
    /// </summary>
    public void HandleManualControl()
    {
        if (Input.GetKey(KeyCode.W))
        {
            Player_MovePosition(Vector2.up * Time.fixedDeltaTime * FORCE_SCALAR);
        }
        if (Input.GetKey(KeyCode.A))
        {
            Player_MovePosition(Vector2.left* Time.fixedDeltaTime* FORCE_SCALAR);
        }
        if (Input.GetKey(KeyCode.S))
        {
            Player_MovePosition(Vector2.down * Time.fixedDeltaTime * FORCE_SCALAR);
        }
        if (Input.GetKey(KeyCode.D))
        {
            Player_MovePosition(Vector2.right * Time.fixedDeltaTime * FORCE_SCALAR);
        }
        if (Input.GetKey(KeyCode.Alpha1))
        {
            Player_AddRotation("left");
        }
        if (Input.GetKey(KeyCode.Alpha2))
        {
            Player_AddRotation("right");
        }
        if (pauseOnCollision == false)
        {
            if (Input.GetKey(KeyCode.UpArrow))
            {
                Player_AddSliderRawVelocity(new Vector2(0, 0.01f));
            }
            if (Input.GetKey(KeyCode.DownArrow))
            {
                Player_AddSliderRawVelocity(new Vector2(0, -0.01f));
            }
        }
    }

    /// <summary>
    /// Puts each body to sleep; with stopVelocity it also zeroes linear and angular velocity.
    /// </summary>
    void SleepAll(bool stopVelocity = false) {
        foreach (var rb in rbs) {
            rb.Sleep();
            if (stopVelocity) {
                rb.velocity = Vector2.zero;
                rb.angularVelocity = 0;
            }
        }
    }
    /// <summary>
    /// Wakes each body, optionally zeroing velocities. StopPlayback keeps velocities, while leaving
    /// manual mode clears them.
    /// </summary>
    void WakeAll(bool stopVelocity) {
        foreach(var rb in rbs) {
            rb.WakeUp();
            if (stopVelocity) {
                rb.velocity = Vector2.zero;
                rb.angularVelocity = 0;
            }
        }
    }

    /// <summary>
    /// Adds lv to the body's current velocity, or uses lv alone, and applies the result as a force
    /// rather than setting it as the velocity.
    /// </summary>
    public void Player_AddLinearVelocities(Vector2 lv, bool relative = true)
    {
        Vector2 currentLinearVelocity = rbs[RigidbodyIndex].velocity;
        Vector2 newLinearVelocity = relative ? (currentLinearVelocity + lv) : lv;
        rbs[RigidbodyIndex].AddForce(newLinearVelocity);
    }

    /// <summary>
    /// Turns the selected body by 8500 degrees per second of fixed time, which is 170 degrees per
    /// step at 0.02. Any direction other than "left" or "right" does nothing.
    /// </summary>
    public void Player_AddRotation(string direction)
    {
        Rigidbody2D rb = rbs[RigidbodyIndex];
        if (direction == "left")
        {
            rb.MoveRotation(rb.rotation + 8500 * Time.fixedDeltaTime);
        }
        else if (direction == "right")
        {
            rb.MoveRotation(rb.rotation - 8500 * Time.fixedDeltaTime);
        }
    }

    /// <summary>
    /// Wakes the selected body if it is sleeping, then adds the torque to it.
    /// </summary>
    public void Player_AddTorque(float torque, ETransformDirection tType, bool thisplusthat = true)
    {
        Rigidbody2D rb = rbs[RigidbodyIndex];


        if (rb.IsSleeping())
        {
            rb.WakeUp();
        }

        rbs[RigidbodyIndex].AddTorque(torque);
    }

    /// <summary>
    /// Only the sign of AxisInput matters. A positive or negative value pushes with a fixed force
    /// of 5000 along the body's local right or up axis or its reverse, and zero adds nothing.
    /// </summary>
    public void Player_AddLinearVelocitiesFromInput(float AxisInput, bool Horizontal = true)
    {
        Rigidbody2D rb = rbs[RigidbodyIndex];
        if ((Horizontal == true) && (AxisInput > 0))
        {
            rb.AddForce(rb.transform.right * 5000);
        }
        else if ((Horizontal == true) && (AxisInput < 0))
        {
            rb.AddForce(-rb.transform.right * 5000);
        }
        else if ((Horizontal == false) && (AxisInput > 0))
        {
            rb.AddForce(rb.transform.up * 5000);
        }
        else if ((Horizontal == false) && (AxisInput < 0))
        {
            rb.AddForce(-rb.transform.up * 5000);
        }
    }

    /// <summary>
    /// Sets the transform directly, outside the physics solver, so the step does not scale with
    /// Time.fixedDeltaTime. With the 0.01 HandleManualControl passes, the slider moves 0.01 per
    /// physics step while an arrow is held.
    /// </summary>
    public void Player_AddSliderRawVelocity(Vector2 raw, float speedMul = 2.25f)
    {
        // Moves the slider body along its local y by raw.y per call. Local x and z are kept.
        Vector3 sliderPos = rbs[(int)ERBIndex.Slider].transform.localPosition;
        rbs[(int)ERBIndex.Slider].transform.localPosition = new Vector3(sliderPos.x, sliderPos.y + raw.y, sliderPos.z);
    }

    /// <summary>
    /// Works only while time is fully stopped. Each held arrow moves the cursor 0.01 units per call
    /// and pins its z to -0.4.
    /// </summary>
    public void HandleCursorFramestepIntervals(Transform cursor, Rigidbody2D cursorRB)
    {
        if (Time.timeScale != 0f)
        {
            return;
        }
        float moveSpeed = 0.01f;
        if (Input.GetKey(KeyCode.UpArrow))
        {
            cursor.position = new Vector3(
                cursor.position.x,
                cursor.position.y + moveSpeed,
                -0.4f
                );
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            cursor.position = new Vector3(
                cursor.position.x,
                cursor.position.y - moveSpeed,
                -0.4f
                );
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            cursor.position = new Vector3(
                cursor.position.x - moveSpeed,
                cursor.position.y,
                -0.4f
                );
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            cursor.position = new Vector3(
                cursor.position.x + moveSpeed,
                cursor.position.y,
                -0.4f
                );
        }
    }

    /// <summary>
    /// Holding the right mouse button shows and frees the system cursor; releasing it hides and
    /// locks the cursor. While it is held, the player is sent PauseInput with 0.2 on every frame.
    /// </summary>
    public void HandleCursorMode()
    {
        if (Input.GetMouseButtonDown(1))
        {
            CursorMode = true;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
        }
        if (Input.GetMouseButtonUp(1))
        {
            CursorMode = false;
            Cursor.visible = false;
            Cursor.lockState = CursorLockMode.Locked;
        }
        /* Disable shooting if cursor active */
        if (CursorMode == true)
        {
            player.SendMessage("PauseInput", 0.2f);
        }
    }

    #endregion

    /// <summary>
    /// Creates the rewind and playback lists, finds the player and its bodies by name, and builds
    /// the tip ray line. Update and OnGUI read these from the first frame.
    /// </summary>
    public void InitializeSomeStates()
    {

        psii = new PlayerStateIntermediateInfo(bInitZero: true);
        timeStates = new List<TimeState>();
        //
        /* Find existing Player */
        //
        player = GameObject.Find("Player");
        // GameObject.Find returns null when no object is named Player, and the next line would
        // then throw.
        playerRb = player.GetComponent<Rigidbody2D>();
        // GetComponentsInChildren includes the player's own Rigidbody2D, which is the root that
        // Playback skips at index 0.
        rbs = player.transform.GetComponentsInChildren<Rigidbody2D>();
        playbackState = new List<SaveState>();

        //
        /* Capsule End Adjustment */
        //
        spine1 = GameObject.Find("mixamorig:Spine1");
        spine2 = GameObject.Find("mixamorig:Spine2");

        //
        /* Raycast Line */
        //
        lineObject = new GameObject("RAYCASTDOWNTIP");
        // A two-point line, 0.01 wide, that Update repositions each frame.
        raycastDown = lineObject.AddComponent<LineRenderer>();
        raycastDown.SetVertexCount(2);
        raycastDown.SetWidth(0.01f, 0.01f);
        raycastDown.material = new Material(Shader.Find("Particles/Additive"));
        raycastDown.SetColors(Color.green, Color.green);

        //
        /* Hammer joint slider */
        //
        Vector2 SliderPosition = rbs[(int)ERBIndex.Slider].transform.localPosition;
        // Both sliders start at the slider body's local x and y, bounded to plus or minus 0.001.
        HammerSliderAxis = new FloatSlider[2]
          {
            new FloatSlider(SliderPosition.x, max: 0.001f, min: -0.001f),
            new FloatSlider(SliderPosition.y, max: 0.001f, min: -0.001f)
          };
    }

    /// <summary>
    /// Loads optional images by relative path, and a missing file leaves its field null. LoadImage
    /// gives the texture the image's own size, so the sizes passed to the constructors are only
    /// starting values.
    /// </summary>
    public void LoadTextures()
    {
        //
        /* Timeline texture */
        //

        if (File.Exists("Timeline.png"))
        {
            var bytes = File.ReadAllBytes("Timeline.png");
            this.timelineTexture = new Texture2D(478, 77);
            this.timelineTexture.LoadImage(bytes);
        }

        //
        /* Load hotline cursor */
        //

        if (File.Exists("hc.png"))
        {
            var bytes_hc = File.ReadAllBytes("hc.png");
            this.cursorTexture = new Texture2D(32, 32);
            this.cursorTexture.LoadImage(bytes_hc);
            // The custom cursor's hotspot is its top-left corner.
            Cursor.SetCursor(
                texture: cursorTexture,
                hotspot: new Vector2(0, 0),
                cursorMode: UnityEngine.CursorMode.Auto

                );
        }

        //
        /* Load Enabled Bool Texture */
        if (File.Exists("checkEnabled.png"))
        {
            var bytes_enabled = File.ReadAllBytes("checkEnabled.png");
            this.ToggleEnabled = new Texture2D(50, 50);
            this.ToggleEnabled.LoadImage(bytes_enabled);
        }
        if (File.Exists("checkDisabled.png"))
        {
            var bytes_disabled = File.ReadAllBytes("checkDisabled.png");
            this.ToggleDisabled = new Texture2D(50, 50);
            this.ToggleDisabled.LoadImage(bytes_disabled);
        }
        // The toggle starts on the disabled image, matching DebugVerbosity starting false.
        this.CurrentToggleTexture = this.ToggleDisabled;
    }

    /// <summary>
    /// Draws the toggle as a bare image button. A click flips DebugVerbosity and swaps the shown
    /// image to match.
    /// </summary>
    public void HandleToggles()
    {
        if (GUI.Button(
            new Rect(45, 100, 50, 50),
            CurrentToggleTexture, GUIStyle.none)
            )
        {
            DebugVerbosity = !DebugVerbosity;
            if (DebugVerbosity)
            {
                CurrentToggleTexture = ToggleEnabled;
            }
            else
            {
                CurrentToggleTexture = ToggleDisabled;
            }
        }
    }

    /// <summary>
    /// Resets the recording and playback flags and creates the shared line builder. sc must be
    /// found here, since NewRecord calls sc.Save on each recorded step.
    /// </summary>
    public void InitializeControllerStates()
    {
        playbackStateIndex = -1;
        Recording = false;
        sb = new StringBuilder(5000);
        //
        /* Reference to Saviour */
        //
        sc = FindObjectOfType<Saviour>();
        //
        /* Zero Gravity */
        OldGravity = new Vector2();

        readRecording = false;
        rewinding = false;
        playBack = false;
    }

    public void HandleSliders()
    {
        if (DebugVerbosity == false)
        {
            return;
        }
    }

    public int HackFixedUpdateCount;
    public PlayerStateIntermediateInfo psii;
    

    /// <summary>
    /// Before each playback step, updates the readouts: momentum p = mass × velocity, and
    /// acceleration a = the change in velocity since the previous call over the fixed step.
    /// Example: velocity going from (0, 0) to (0, -0.6) with a step of 0.02 gives a = (0, -30).
    /// Playback's result is passed on, but FixedUpdate does not use it.
    /// </summary>
    public EPlaybackReturnState PlaybackFixedUpdate()
    {
        psii.p = playerRb.mass * playerRb.velocity;
        psii.a = (playerRb.velocity - psii.dv) / Time.fixedDeltaTime;
        psii.dv = playerRb.velocity;
        return Playback();
    }

    /// <summary>
    /// Applies and removes the front queued state on each call. Example with three states and
    /// playbackStateIndex at -1: the first call leaves it at 0, the second at 1, and the third
    /// returns PlaybackFinished with it still 1 and time stopped. An empty queue returns
    /// PlaybackNoStates.
    /// </summary>
    public EPlaybackReturnState Playback()
    {
        if ((playbackState.Count > 0))
        {
            /* Fix capsule scaling (glitchy) */
            spine1.transform.localScale = Vector3.one;
            spine2.transform.localScale = Vector3.one;
            var state = playbackState[0];
            /* Wait to snap playback to place position */
            if (GlobalGotoChecked == true)
            {
                // After a goto marker, the first state teleports the root. The player is
                // deactivated while its transform is set, the camera is told to teleport, and time
                // stops until the time keys raise the scale. The flag is then cleared so this
                // happens once.
                SleepAll();
                spine1.transform.localScale = Vector3.one;
                spine2.transform.localScale = Vector3.one;
                player.SetActive(false);
                player.transform.position = state.playerPos;
                player.transform.rotation = state.playerRot;
                player.SetActive(true);
                Camera.main.SendMessage("Teleport", player.transform.position);
                WakeAll(false);
                GlobalGotoChecked = false;
                Time.timeScale = 0;
            }

            /* skip i = 0 (root) */
            for (int i = 1; i < rbs.Length; i++)
            {
                // The root moves only by the goto teleport. Other bodies get position and angle,
                // and their saved velocities are added as force and torque rather than assigned.
                rbs[i].MovePosition(state.rbPositions[i]);
                rbs[i].MoveRotation(state.rbAngles[i]);
                rbs[i].AddForce(state.rbLinearVelocities[i]);
                rbs[i].AddTorque(state.rbAngularVelocities[i]);
            }
            // Records the state for OnGUI's frame number before it leaves the queue.
            prevState.Set(state, string.Empty);
            playbackState.RemoveAt(0);
            // After the last state, time stops and playBack stays set. Later calls return
            // PlaybackNoStates, and new states come only from a fresh parse, which needs
            // readRecording cleared.
            if (playbackState.Count == 0)
            {
                Time.timeScale = 0f;
                return EPlaybackReturnState.PlaybackFinished;
            }
            ++playbackStateIndex;

            return EPlaybackReturnState.PlaybackContinued;
        }
        else
        {
            return EPlaybackReturnState.PlaybackNoStates;
        }
    }
    public void NewRecordTo(string OutputFileName)
    {
        // With no writer open, one that appends to the named file is opened, so NewRecord and F1
        // write there.
        if ((Recording == true) && (recordOutput == null))
        {
            recordOutput = new FileStream(OutputFileName, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            sw = new StreamWriter(recordOutput);
        }
        // If a writer is already open, OutputFileName is not used. NewRecord still checks
        // Recording itself, so nothing is recorded while recording is off.
        NewRecord();
    }
    /// <summary>
    /// Writes and clears the buffered lines, then closes the writer and its stream. Skipped while
    /// recording or when no writer is open; the next recorded step reopens GOI.rec through
    /// NewRecord and appends to it.
    /// </summary>
    public void FlushWriter_AndSaveRecording()
    {
        if (Recording || sw == null)
        {
            return;
        }
        /* Flush saved lines here */
        foreach (var line in LinesToFlush)
        {
            sw.WriteLine(line);
        }
        LinesToFlush.Clear();
        sw.Flush();
        sw.Close();
        sw = null;
        recordOutput = null;
    }

    /// <summary>
    /// Physics-step driver. GetKeyDown follows rendered frames, so here it can read true on several
    /// fixed steps within one frame or on none. HackFixedUpdateCount counts the calls made from
    /// this method.
    /// </summary>
    public void FixedUpdate()
    {
        if ((Input.GetKeyDown(KeyCode.P)) || (Input.GetKeyDown(KeyCode.Space)))
        {
            NewStartPlayback();
            HackFixedUpdateCount++;
        }
        if ((Input.GetKeyUp(KeyCode.P)) || (Input.GetKeyUp(KeyCode.Space)))
        {
            StopPlayback();
        }

        // Manual control comes first: the Manual flag keeps control during playback and rewinding.
        ManualControlFixedUpdate();
        // Rewinding takes the whole step: no recording or playback runs while it is set.
        if (rewinding == true)
        {
            RewindFixedUpdate();
            return;
        }
        // Recording runs before playback within a step, and starting playback turns Recording off.
        NewRecord();
        if (playBack == true)
        {
            PlaybackFixedUpdate();
        }
    }
}
