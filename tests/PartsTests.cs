/*
 * Tests the small types that sit beside RewindController. These are the ControllerState flag store
 * and its previous state, the text from LastStateIntermediateData.Prettify,
 * Util.ObjectCloner.DeepClone, the line renderers that ContactPointsAndLine sets up, and the fog
 * components that pass a camera's render events on to a VolumetricFog. SceneTest restores the
 * static controller state, the scene and the cursor after each test, so the flag values set here
 * do not carry over.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VolumetricFogAndMist;
using Xunit;

/// <summary>
/// The small parts beside the tool.
/// </summary>
public class PartsTests : SceneTest
{
    [Fact]
    public void ControllerStateKeepsFlagsAndThePreviousState()
    {
        // Each Set replaces the current flags whole and moves the old current value into
        // _prevState, so after two calls _prevState holds Playback|Manual.
        ControllerState.Set(ControllerStateFlags.Playback | ControllerStateFlags.Manual);
        ControllerState.Set(ControllerStateFlags.Recording);
        Assert.Equal(ControllerStateFlags.Recording, ControllerState._currentState);
        Assert.Equal(ControllerStateFlags.Playback | ControllerStateFlags.Manual, ControllerState._prevState);

        // Or adds to the current flags rather than replacing them, and like Set it first saves the
        // current flags (Recording) as the previous state.
        ControllerState.Or(ControllerStateFlags.Manual);
        Assert.Equal(ControllerStateFlags.Recording | ControllerStateFlags.Manual, ControllerState._currentState);
        Assert.Equal(ControllerStateFlags.Recording, ControllerState._prevState);
        // HasFlag with several flags is true only when all of them are set: Recording|Rewind fails
        // because Rewind is absent.
        Assert.True(ControllerState.HasFlag(ControllerStateFlags.Recording | ControllerStateFlags.Manual));
        Assert.False(ControllerState.HasFlag(ControllerStateFlags.Recording | ControllerStateFlags.Rewind));

        // Unset clears each given flag, so it does nothing for the absent Rewind flag and leaves
        // only Manual.
        ControllerState.Unset(ControllerStateFlags.Recording | ControllerStateFlags.Rewind);
        Assert.Equal(ControllerStateFlags.Manual, ControllerState._currentState);
        Assert.Equal(ControllerStateFlags.Recording | ControllerStateFlags.Manual, ControllerState._prevState);

        ControllerState.Clear();
        Assert.Equal(ControllerStateFlags.Default, ControllerState._currentState);
        Assert.Equal(ControllerStateFlags.Manual, ControllerState._prevState);
    }

    [Fact]
    public void PrettifyListsSixPositionsAndSixAngles()
    {
        // A null state gives the fixed text "No state" whatever name is passed.
        Assert.Equal("No state", new LastStateIntermediateData(null, "").Prettify());

        var state = new SaveState
        {
            rbPositions = Enumerable.Range(0, 6).Select(i => new Vector2(i, i + 10)).ToArray(),
            rbAngles = Enumerable.Range(0, 6).Select(i => i * 10f).ToArray()
        };
        // The expected text labels both lines rb.Hub[1] even though the name is Player. It writes
        // each position as "x:i - y:i+10" and follows each angle with " -", including the last.
        Assert.Equal(
            "rb.Hub[1].Positions -> x:0 - y:10 x:1 - y:11 x:2 - y:12 x:3 - y:13 x:4 - y:14 x:5 - y:15\n"
            + "rb.Hub[1].Angles -> 0 - 10 - 20 - 30 - 40 - 50 -\n",
            new LastStateIntermediateData(state, "Player").Prettify());
    }

    [Fact]
    public void DeepCloneGivesAnEqualCopy()
    {
        // The list holds arrays, so the third assert proves that the inner arrays are copied too
        // and not only the list.
        var original = new List<int[]> { new[] { 1, 2 }, new[] { 3 } };
        var copy = Util.ObjectCloner.DeepClone(original);
        Assert.Equal(original, copy);
        Assert.NotSame(original, copy);
        Assert.NotSame(original[0], copy[0]);
    }

    [Fact]
    public void ContactPointsAndLineSetsUpItsLines()
    {
        // Both contact points are default values; each constructor keeps the caller's array by
        // reference.
        var points = new ContactPoint2D[2];
        var first = new ContactPointsAndLine(points);
        Assert.Same(points, first.points);
        Assert.Equal(("line", 20, 0.01f, 0.01f), (first.lineObject.name, first.lr.positionCount, first.lr.startWidth, first.lr.endWidth));
        Assert.Equal((2, 0.06f, Color.white), (first.lrImpulseNormal.positionCount, first.lrImpulseNormal.endWidth, first.lrImpulseNormal.startColor));

        // Here the two vectors do not show up in normalImpulse or tangentImpulse, which the test
        // expects to stay zero.
        var second = new ContactPointsAndLine(points, Vector2.up, Vector2.right);
        Assert.Equal(("lineContactPoint", 2, 1f), (second.lineObject.name, second.lr.positionCount, second.lr.startWidth));
        Assert.Equal((Vector2.zero, Vector2.zero), (second.normalImpulse, second.tangentImpulse));
        Assert.Equal((2, 0.06f), (second.lrImpulseNormal.positionCount, second.lrImpulseNormal.startWidth));

        // The one-vector form sets the same 20-point, 0.01-wide line as the points-only form and
        // stores the vector as tipVel.
        var third = new ContactPointsAndLine(points, new Vector2(3, 4));
        Assert.Equal((20, 0.01f), (third.lr.positionCount, third.lr.endWidth));
        Assert.Equal((2, 0.06f, Color.white), (third.lrImpulseNormal.positionCount, third.lrImpulseNormal.startWidth, third.lrImpulseNormal.endColor));
        Assert.Equal("Particles/Additive", third.lrImpulseNormal.material.shader.name);
        Assert.Equal((new Vector2(3, 4), false), (third.tipVel, third.slipped));
    }

    [Fact]
    public void FogComponentsPassTheCamerasRenderEventsToTheFog()
    {
        var cameraObject = new GameObject("Camera");
        var camera = cameraObject.AddComponent<Camera>();
        var fog = cameraObject.AddComponent<VolumetricFog>();
        var pre = cameraObject.AddComponent<VolumetricFogPreT>();
        var post = cameraObject.AddComponent<VolumetricFogPosT>();
        // Before fog is assigned to either component, a render reaches the fog not at all.
        camera.Render();
        Assert.Equal((0, 0, 0), (fog.preRenderCount, fog.renderImageCount, fog.postRenderCount));

        pre.fog = fog;
        post.fog = fog;
        camera.Render();
        // One render counts one pre-render but two image passes, one from each component. The
        // post-render step stays at zero while improveTransparency is false.
        Assert.Equal((1, 2, 0), (fog.preRenderCount, fog.renderImageCount, fog.postRenderCount));
        Assert.NotNull(fog.lastSource);
        Assert.NotSame(fog.lastSource, fog.lastDestination);

        fog.improveTransparency = true;
        camera.Render();
        // With improveTransparency set, the same render also forwards the post-render event, so
        // one frame adds 1, 2 and 1 to the counts.
        Assert.Equal((2, 4, 1), (fog.preRenderCount, fog.renderImageCount, fog.postRenderCount));
    }
}
