/// <summary>
/// A single value between Min and Max, as VectorSlider holds a vector.
/// </summary>
public class FloatSlider : ISlider
{
  public float Value {get;set;}
  public float Min {get;set;}
  public float Max {get;set;}

  public FloatSlider(float startValue, float max, float min)
  {
    Value = startValue;
    Max = max;
    Min = min;
  }
}
