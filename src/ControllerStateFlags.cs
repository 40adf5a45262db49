using UnityEngine;

/// <summary>
/// Values are distinct powers of two so modes can be combined, e.g. Playback|Manual is 9.
/// </summary>
[System.Flags]
public enum ControllerStateFlags {
  Default = 0,
  Playback=1,
  Recording=2,
  Rewind=4,
  Manual=8, // i.e. let the player retain x-axis control during playback & rewinding
  FrameStepping = 16
}
