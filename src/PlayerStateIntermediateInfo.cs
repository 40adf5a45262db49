/// <summary>
/// Holds a flag and three Vector2 values, a, p and dv, all zeroed by the constructor.
/// </summary>
public class PlayerStateIntermediateInfo {
  public bool bInitZero;
  public UnityEngine.Vector2 a, p, dv;
  public PlayerStateIntermediateInfo(bool bInitZero)
  {
    this.bInitZero = bInitZero;
    a = new UnityEngine.Vector2();
    p = new UnityEngine.Vector2();
    dv = new UnityEngine.Vector2();
  }
}
