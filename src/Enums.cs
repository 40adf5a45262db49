/// <summary>
/// Plain enums: ERBIndex gives six parts the indices 0 to 5, alongside transform directions,
/// playback results, and fog-volume light and primitive types.
/// </summary>
public enum ERBIndex {
  Player = 0,
  Hub = 1,
  Slider = 2,
  Handle = 3,
  PoleMiddle = 4,
  Tip = 5
}
public enum ETransformDirection {
  TUp = 0,
  TDown = 1,
  TLeft = 2,
  TRight = 3
}

public enum EPlaybackReturnState {
  PlaybackContinued, PlaybackFinished, PlaybackNoStates
}

public enum EFogVolumeLightType
{
  None,
  FogVolumePointLight,
  FogVolumeSpotLight,
  PointLight,
  SpotLight
}

/// <summary>
/// Different primitive types of the fog volume
/// </summary>
public enum EFogVolumePrimitiveType
{
  Box,
  Sphere,
  None
}
