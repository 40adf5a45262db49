using UnityEngine;

/// <summary>
/// One moment of the player: its root transform, each body's position, angle and velocities in
/// ERBIndex order, and the hinge and slider joints.
/// </summary>
public class SaveState
{
  public Vector3 playerPos;
  public Quaternion playerRot;
  public Vector2[] rbPositions;
  public float[] rbAngles;
  public Vector2[] rbLinearVelocities;
  public float[] rbAngularVelocities;
  public float hingePos;
  public float hingeVel;
  public float sliderPos;
  public float sliderVel;
  public ulong lineNo;

  /// <summary>
  /// A state with one entry per body in rbs. With fromBodies, each entry starts from that body's
  /// current position, angle and velocities.
  /// </summary>
  public static SaveState Create(bool fromBodies, Rigidbody2D[] rbs, uint lineNo)
  {
    var state = new SaveState
    {
      rbPositions = new Vector2[rbs.Length],
      rbAngles = new float[rbs.Length],
      rbLinearVelocities = new Vector2[rbs.Length],
      rbAngularVelocities = new float[rbs.Length],
      lineNo = lineNo
    };
    for (int i = 0; fromBodies && i < rbs.Length; i++)
    {
      state.rbPositions[i] = rbs[i].position;
      state.rbAngles[i] = rbs[i].rotation;
      state.rbLinearVelocities[i] = rbs[i].velocity;
      state.rbAngularVelocities[i] = rbs[i].angularVelocity;
    }
    return state;
  }
}
