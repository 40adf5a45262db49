using UnityEngine;

/// <summary>
/// The main camera's script: it follows the player when playback teleports it.
/// </summary>
public class CameraControl : MonoBehaviour
{
  void Teleport(Vector3 position)
  {
    transform.position = new Vector3(position.x, position.y, transform.position.z);
  }
}
