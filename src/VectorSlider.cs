/// <summary>
/// ISlider with an extra Vector2 State; auto-properties store Value without clamping it to Min or
/// Max.
/// </summary>
public class VectorSlider : ISlider
{
  public UnityEngine.Vector2 State;
  public float Value {get;set;}
  public float Min {get;set;}
  public float Max {get;set;}

  /// <summary>
  /// Value and State start at zero, even if 0 lies outside Min..Max.
  /// </summary>
  public VectorSlider(float _min, float _max)
  {
    State = new UnityEngine.Vector2();
    Value = 0;
    Min = _min;
    Max = _max;
  }

  public VectorSlider(float _min, float _max, float startValue, float startX, float startY)
  {
    State = new UnityEngine.Vector2(startX, startY);
    Value = startValue;
    Min = _min;
    Max = _max;
  }
}
