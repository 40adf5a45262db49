/// <summary>
/// Keeps one global set of controller flags in static fields shared by all callers. Each mutator
/// copies the current flags to _prevState before changing them: Set replaces, Or adds, Unset
/// removes, Clear resets to Default.
/// </summary>
public class ControllerState
{

  public static ControllerStateFlags _currentState;
  public static ControllerStateFlags _prevState;
  /**
    Returns wether this state contains _all_ listed states.
  **/
  public static bool HasFlag(ControllerStateFlags state)
  {
    // Passing Default (0) always returns true.
    return (_currentState & state) == state;
  }
  public static void Set(ControllerStateFlags state)
  {
    _prevState = _currentState;
    _currentState = state;
  }
  public static void Unset(ControllerStateFlags state)
  {
    _prevState = _currentState;
    _currentState &= ~state;
  }
  public static void Clear()
  {
    _prevState = _currentState;
    _currentState = ControllerStateFlags.Default;
  }

  /**
    Bitwise or with the current state
  **/
  public static void Or(ControllerStateFlags state)
  {
    _prevState = _currentState;
    _currentState |= state;
  }
}
