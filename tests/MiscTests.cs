/*
 * Checks the Messenger's registration and call rules with Listener, which records the arguments of
 * each "Ping" it receives, and also covers the FPS overlay text and the ProGrids helper
 * extensions.
 */
using System.Collections.Generic;
using ProGrids2;
using UnityEngine;
using Xunit;

public class Listener : MonoBehaviour
{
    public List<object[]> Calls = new List<object[]>();

    /// <summary>
    /// RegisterAll finds this attribute and binds Note to "Ping" messages.
    /// </summary>
    [Messenger.Handler("Ping")]
    public void Note(object[] args) { Calls.Add(args); }
}

public class MiscTests : GameTest
{
    [Fact]
    public void J21_MessengerCallsEachHandlerOnceSkipsInactiveOnesAndDropsDestroyedOnes()
    {
        Listener a = Add<Listener>(), b = Add<Listener>();
        // a is registered twice yet receives the first Ping only once.
        Messenger.RegisterAll(a);
        Messenger.RegisterAll(a);
        Messenger.RegisterAll(b);
        Messenger.Invoke("Ping", 5);
        Assert.Equal(new object[] { 5 }, Assert.Single(a.Calls));
        // With b inactive the second Ping reaches only a; after a is destroyed the third reaches
        // only b, leaving two calls each.
        b.gameObject.SetActive(false);
        Messenger.Invoke("Ping");
        b.gameObject.SetActive(true);
        Object.Destroy(a);
        Engine.Frame();
        Messenger.Invoke("Ping");
        Assert.Equal((2, 2), (a.Calls.Count, b.Calls.Count));
        // Handlers can also be added and removed by name at runtime, so only the first "Pong" adds
        // a call.
        Messenger.Register("Pong", b.Note);
        Messenger.Invoke("Pong");
        Messenger.Unregister("Pong", b.Note);
        Messenger.Invoke("Pong");
        Assert.Equal(3, b.Calls.Count);
    }

    [Fact]
    public void J22_FpsOverlayShowsFrameTimeAndRate()
    {
        Add<FPSDisplay>();
        Engine.Frame();
        // A frame time of 2.0 ms is shown with a rate of 1000 / 2 = 500 fps.
        Assert.Equal("2.0 ms (500 fps)", Assert.Single(Engine.Labels));
    }

    [Fact]
    public void J24_GridHelpers()
    {
        Transform t = Obj("A").transform;
        // Contains is false for an array that holds only null; Sum adds 1 + 2 + 3 = 6.
        Assert.Equal((true, false, 6f), (PGExtensions.Contains(new[] { t }, t), PGExtensions.Contains(new Transform[1], t), new Vector3(1, 2, 3).Sum()));
        var camera = Add<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        // For a camera at z -10 the origin is visible, x 20 falls outside the view, and z -20 lies
        // behind the camera.
        Assert.Equal((true, false, false), (camera.InFrustum(Vector3.zero), camera.InFrustum(new Vector3(20, 0)), camera.InFrustum(new Vector3(0, 0, -20))));
    }
}
