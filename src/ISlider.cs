/// <summary>
/// A read-write float value with Min and Max; nothing here enforces the range.
/// </summary>
public interface ISlider
{
  float Value
  {
    get;
    set;
  }

  float Min
  {
    get;
    set;
  }

  float Max
  {
    get;
    set;
  }
}
