using UnityEngine;

/// <summary>
/// The player's input script: the fake cursor it aims with, and the pause of its input that the
/// tool's cursor mode asks for.
/// </summary>
public class PlayerControl : MonoBehaviour
{
  public Transform fakeCursor;
  public float inputPausedUntil;

  public void PauseInput(float seconds)
  {
    inputPausedUntil = Time.time + seconds;
  }
}
