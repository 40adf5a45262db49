/// <summary>
/// Pairs a SaveState with an object name, and Prettify writes the state's first six positions and
/// angles as one line of text each.
/// </summary>
public class LastStateIntermediateData  {
  public string _ObjectName;
  public SaveState _lastState;
  public LastStateIntermediateData(SaveState oldState, string ObjectName) 
  {
    _lastState = oldState;
    _ObjectName = ObjectName;
  }
  /// <summary>
  /// Reassigns both fields as the constructor does, so one instance can be reused.
  /// </summary>
  public void Set(SaveState oldState, string ObjName) 
  {
    _lastState = oldState;
    _ObjectName = ObjName;
  }

  public string Prettify()
  {
    // A null state yields a placeholder string instead of being dereferenced.
    if (_lastState == null) {
        return "No state";
    }

    System.Text.StringBuilder sb = new System.Text.StringBuilder(5000);
    sb.Append("rb.Hub[1].Positions ->");

    // Reads indices 0 to 5, so rbPositions and rbAngles need at least six entries.
    for (int i = 0; i < 6; i++)
    {
        sb.AppendFormat(" x:{0} - y:{1}", _lastState.rbPositions[i].x, _lastState.rbPositions[i].y);
    }
    sb.Append("\n");
    sb.Append("rb.Hub[1].Angles ->");
    for (int i = 0; i < 6; i++)
    {
        sb.AppendFormat(" {0} -", _lastState.rbAngles[i]);
    }
    sb.Append("\n");
    return sb.ToString(); 
  }
}
