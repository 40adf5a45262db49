using UnityEngine;

/// <summary>
/// The gravity that the game applies, as the tool sets it at start.
/// </summary>
public static class GravityControl
{
  public static Vector2 g;
}
