/*
 * Holds one set of 2D contact points together with line renderers for drawing them and their
 * impulses. Each constructor stores the points and creates new root-level GameObjects carrying
 * LineRenderer components, configuring the normal-impulse line as a two-vertex, 0.06-wide white
 * segment.
 */
using UnityEngine;

public class ContactPointsAndLine
{
    /// <summary>
    /// Stores the caller's array reference as given, so later changes to that array show here.
    /// </summary>
    public ContactPoint2D[] points;

    public LineRenderer lr;

    public GameObject lineObject;

    public Vector2 normalImpulse;

    public Vector2 tangentImpulse;

    public LineRenderer lrImpulseNormal;

    public LineRenderer lrImpulseTangent;

    public GameObject impulseNormalObject;

    public GameObject impulseTangentObject;

    public Vector2 tipVel;

    /// <summary>
    /// Cleared by the constructor that takes a tip velocity.
    /// </summary>
    public bool slipped;

    public ContactPointsAndLine(ContactPoint2D[] pts)
    {
        points = pts;
        // Each instance creates its own GameObjects, so every construction adds new objects to the
        // scene.
        lineObject = new GameObject("line");
        // A null parent keeps the line at the scene root, so its positions are in world space.
        lineObject.transform.parent = null;
        lr = lineObject.AddComponent<LineRenderer>();
        lr.SetVertexCount(20);
        lr.SetWidth(0.01f, 0.01f);
        // The normal-impulse line has two vertices, so it draws a single segment from a start
        // point to an end point.
        impulseNormalObject = new GameObject("lineNormalImpulse");
        lrImpulseNormal = impulseNormalObject.AddComponent<LineRenderer>();
        lrImpulseNormal.SetVertexCount(2);
        lrImpulseNormal.SetWidth(0.06f, 0.06f);
        lrImpulseNormal.SetColors(Color.white, Color.white);
    }

    public ContactPointsAndLine(ContactPoint2D[] pts, Vector2 nImpulse, Vector2 tImpulse)
    {
        points = pts;
        lineObject = new GameObject("lineContactPoint");
        lineObject.transform.parent = null;
        lr = lineObject.AddComponent<LineRenderer>();
        impulseNormalObject = new GameObject("lineNormalImpulse");
        lrImpulseNormal = impulseNormalObject.AddComponent<LineRenderer>();
        lrImpulseNormal.SetVertexCount(2);
        lrImpulseNormal.SetWidth(0.06f, 0.06f);
        lrImpulseNormal.SetColors(Color.white, Color.white);
    }

    /// <summary>
    /// Like the first constructor, but also records the tip velocity, starts with slipped false,
    /// and gives the normal-impulse line an additive particle material.
    /// </summary>
    public ContactPointsAndLine(ContactPoint2D[] pts, Vector2 tipVel)
    {
        points = pts;
        lineObject = new GameObject("line");
        lineObject.transform.parent = null;
        lr = lineObject.AddComponent<LineRenderer>();
        lr.SetVertexCount(20);
        lr.SetWidth(0.01f, 0.01f);
        impulseNormalObject = new GameObject("lineNormalImpulse");
        lrImpulseNormal = impulseNormalObject.AddComponent<LineRenderer>();
        lrImpulseNormal.material = new Material(Shader.Find("Particles/Additive"));
        lrImpulseNormal.SetWidth(0.06f, 0.06f);
        lrImpulseNormal.SetColors(Color.white, Color.white);
        lrImpulseNormal.SetVertexCount(2);
        this.tipVel = tipVel;
        slipped = false;
    }
}
