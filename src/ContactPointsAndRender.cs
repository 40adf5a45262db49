/*
 * Value type pairing an array of 2D contact points with a LineRenderer.
 */
using UnityEngine;

public struct ContactPointsAndRender {
  public ContactPoint2D[] points;
  public LineRenderer lr;
}
