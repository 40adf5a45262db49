using UnityEngine;

/// <summary>
/// Takes the state of the scene's Player, for recording and rewinding.
/// </summary>
public class Saviour : MonoBehaviour
{
  public SaveState Save()
  {
    var player = GameObject.Find("Player");
    var rbs = player.transform.GetComponentsInChildren<Rigidbody2D>();
    var state = SaveState.Create(true, rbs, 0);
    state.playerPos = player.transform.position;
    state.playerRot = player.transform.rotation;
    // The hinge turns the Hub against the Player body; the slider moves the Slider body along its
    // local y against the Hub.
    var body = rbs[(int)ERBIndex.Player];
    var hub = rbs[(int)ERBIndex.Hub];
    var slider = rbs[(int)ERBIndex.Slider];
    state.hingePos = hub.rotation - body.rotation;
    state.hingeVel = hub.angularVelocity - body.angularVelocity;
    state.sliderPos = slider.transform.localPosition.y;
    state.sliderVel = slider.velocity.y - hub.velocity.y;
    return state;
  }
}
