/// <summary>
/// Snapshot built from a position, from a position and rotation, or from a SaveState; fields a
/// constructor does not set keep their defaults.
/// </summary>
public class TimeState
{
  public UnityEngine.Vector3 position;
  public UnityEngine.Quaternion rotation;
  public SaveState saveState;

  /// <summary>
  /// Here rotation stays the all-zero default Quaternion, not identity.
  /// </summary>
  public TimeState(UnityEngine.Vector3 pos)
  {
    position = pos;
  }
  public TimeState(UnityEngine.Vector3 pos, UnityEngine.Quaternion rot)
  {
    position = pos;
    rotation = rot;
  }
  public TimeState(SaveState ss) {
    saveState = ss;
  }
}
