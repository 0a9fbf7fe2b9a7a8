// Each test runs the example's scene through Host, then clears it.
using System;
using System.Linq;

using UnityEngine;
using Xunit;

using Core.Managers;
using Core.Triggers;

using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Deriving from Scene gives each test a fresh scene, since xUnit builds a new instance per test;
/// Dispose clears the static live list, which is why parallel runs are off.
/// </summary>
public class Tests:Scene, IDisposable
{
    public void Dispose() => Host.Clear();

    /// <summary>
    /// Compared as two-decimal text: 1.004 and 1.0 both print 1.00 and pass, but -0.001 prints
    /// -0.00 and fails against 0.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.Equal(expected.ToString(), actual.ToString());

    [Fact]
    public void TriggerFlipsItsTargetsWhileStoodOn()
    {
        Host.Load();
        Host.Frames(10);
        Plate.SendMessage("OnTriggerEnter", Player);
        Host.Frames(1);
        Assert.True(Cube.enabled);
        Assert.True(Push.transform.localPosition.y<0f);
        Plate.SendMessage("OnTriggerExit", Player);
        Assert.False(Cube.enabled);
        // Two playing sources with the plate's clip are expected after one step on and off.
        Assert.Equal(2, Object.FindObjectsOfType<AudioSource>().Count(a => a.clip==Plate.Audio && a.isPlaying));
        // (0, 0.5, 0) is midway between the cube at (2, 0.5, 0) and the button at (-2, 0.5, 0).
        Near(new Vector3(0f, 0.5f, 0f), GameObject.Find("One shot audio").transform.position);
    }

    [Fact]
    public void HoldTriggerWaitsForTheLastColliderAndToggleKeepsItsState()
    {
        Collider other = new GameObject("Other").AddComponent<Collider>();
        Host.Load();
        Plate.SendMessage("OnTriggerEnter", Player);
        Plate.SendMessage("OnTriggerEnter", other);
        Plate.SendMessage("OnTriggerExit", Player);
        Assert.True(Cube.enabled);
        Plate.SendMessage("OnTriggerExit", other);
        Assert.False(Cube.enabled);
        // With Toggle on, a step and release leave the cube on and the next step turns it off.
        Plate.Toggle = true;
        Plate.SendMessage("OnTriggerEnter", Player);
        Plate.SendMessage("OnTriggerExit", Player);
        Assert.True(Cube.enabled);
        Plate.SendMessage("OnTriggerEnter", Player);
        Assert.False(Cube.enabled);
    }

    [Fact]
    public void SocketSeatsThePlug()
    {
        // Rolling 90° about z turns the socket's up axis to (-1, 0, 0), so the expected plug x of
        // -0.5625 is 0.5625 along it from the socket at (0, 1, -3).
        Socket.transform.eulerAngles = new Vector3(0f, 0f, 90f);
        Host.Load();
        Socket.SendMessage("OnTriggerStay", Plug);
        Assert.Equal(6f, Socket.GetComponent<FixedJoint>().breakForce);
        Assert.Same(Plug.rigidbody, Socket.GetComponent<FixedJoint>().connectedBody);
        Near(new Vector3(-0.5625f, 1f, -3f), Plug.transform.position);
        Assert.True(Lift.enabled);
    }

    [Fact]
    public void SocketIgnoresOtherTagsCoolsDownAndSeatsAgainAfterABreak()
    {
        Host.Load();
        Socket.SendMessage("OnTriggerStay", Player);
        Assert.False(Lift.enabled);
        Socket.SendMessage("OnTriggerStay", Plug);
        // Breaking the joint with 7, above its force of 6, is expected to leave the lift off.
        Host.Pull(Socket.GetComponent<FixedJoint>(), 7f);
        Assert.False(Lift.enabled);
        Socket.SendMessage("OnTriggerExit", Plug);
        // 9 frames is 0.9 s, too soon to seat again; 2 more make 1.1 s, when it seats.
        Host.Frames(9);
        Socket.SendMessage("OnTriggerStay", Plug);
        Assert.False(Lift.enabled);
        Host.Frames(2);
        Socket.SendMessage("OnTriggerStay", Plug);
        Assert.True(Lift.enabled);
    }

    [Fact]
    public void PaintingFramesItsFigureOnItsOwnLayer()
    {
        Host.Load();
        Host.Frames(1);
        Projector projector = Painting.GetComponentInChildren<Projector>();
        // The eye sees only the figure's layer, and the projector ignores just that layer.
        Assert.Equal(1<<Figure.Index, Eye.cullingMask);
        Assert.Equal(1<<Figure.Index, projector.ignoreLayers);
        Assert.True(Figure.renderer.material.IsKeywordEnabled("FIGURE_ON"));
        Assert.Equal("Hidden/Painting", projector.material.shader.name);
        Assert.Equal("Painting", projector.material.GetTexture("_Dist").name);
        // The eye at (0, 1, 2) and the figure's centre at (0, 1, 6) lie on one line along +z.
        Near(new Vector3(0f, 0f, 1f), Eye.transform.forward);
        Assert.Equal(56.14f, projector.fieldOfView, 2);
        Host.Clear();
        Assert.Equal(8, Painting.Index);
    }

    [Fact]
    public void PaintingLetsThePlayerThroughOnlyFromItsCamerasView()
    {
        Host.Load();
        Host.Frames(1);
        // Yaw 30 from the eye's +z direction keeps the figure off, yaw 20 lets it on, so the
        // allowed angle lies between them.
        View.transform.eulerAngles = new Vector3(0f, 30f, 0f);
        Painting.SendMessage("OnTriggerEnter", Player);
        Painting.SendMessage("OnTriggerStay", Player);
        Assert.False(Figure.enabled);
        View.transform.eulerAngles = new Vector3(0f, 20f, 0f);
        Painting.SendMessage("OnTriggerStay", Player);
        Assert.True(Figure.enabled);
    }

    [Fact]
    public void PaintingWithoutFiguresLeavesItsCameraAlone()
    {
        Painting.Targets = new TriggerTarget[0];
        Host.Load();
        Host.Frames(1);
        Assert.Equal(60f, Eye.fieldOfView);
    }

    [Fact]
    public void LiftRunsItsCurveThenFlipsItsTargetOnce()
    {
        Host.Load();
        Lift.enabled = true;
        // Two frames of 1.5 s give 3 s of run time; four more bring it to 9 s, by which the lift
        // has flipped the cube and switched itself off.
        Host.Frames(2, 1.5f);
        Assert.Equal(7.5f, Lift.Target.GetFloat("_Index"), 3);
        Assert.Equal(MathF.Pow(0.5f, 0.1f)*2f, Lift.audio.volume, 3);
        Host.Frames(4, 1.5f);
        Assert.True(Cube.enabled);
        Assert.False(Lift.enabled);
        Assert.Equal("LiftDoor", Lift.audio.clip.name);
        Assert.Equal(1f, Lift.audio.pitch);
    }

    [Fact]
    public void WireBuildsASegmentAndCornerPerPairOfPoints()
    {
        Host.Load();
        MeshFilter[] parts = Object.FindObjectsOfType<MeshFilter>();
        // FindObjectsOfType lists objects in creation order, so Last takes the segment made
        // latest, here the one from (0, 0, 2) along +x with length 2.
        Transform segment  = parts.Last(f => f.mesh==Wire.Base).transform;
        Assert.Equal(2, parts.Count(f => f.mesh==Wire.Base));
        Near(new Vector3(0f, 0f, 2f), segment.position);
        Near(new Vector3(1f, 0f, 0f), segment.forward);
        Assert.Equal(2f, segment.localScale.z);
        Near(new Vector3(2f, 0f, 2f), parts.Single(f => f.mesh==Wire.Corner && f.transform.parent==segment).transform.position);
    }

    [Fact]
    public void CubeSpinsAboutItsUpAxis()
    {
        Host.Load();
        Cube.enabled = true;
        // Four frames of 0.5 s are 2 s, so 45° means 22.5° per second.
        Host.Frames(4, 0.5f);
        Near(new Vector3(0f, 45f, 0f), Cube.transform.localEulerAngles);
    }

    [Fact]
    public void IsoCameraLooksDownAtItsOrigin()
    {
        Host.Load();
        // 26.57° is the slope of atan(1/2): from (0, 0, 2) the camera is 1.34 up and about 2.69
        // away level.
        Near(new Vector3(26.57f, 45f, 0f), View.transform.eulerAngles);
        Near(new Vector3(-1.9f, 1.34f, 0.1f), View.transform.position);
    }

    [Fact]
    public void MusicPlaysEveryClipAtOnceInALoop()
    {
        Host.Load();
        // Assert.Equal on sequences compares in order, so the clips must play in array order.
        Assert.Equal(Music.Audio, Object.FindObjectsOfType<AudioSource>()
            .Where(a => a.loop && a.isPlaying && a.gameObject==AudioManager.Main.gameObject).Select(a => a.clip));
    }

    [Fact]
    public void PropPlaysAtARandomPitchUpToThreeTimesItsOwn()
    {
        Prop.audio.pitch = 0.5f;
        Host.Load();
        for (int i = 0; i<20; i++)
        {
            Prop.SendMessage("OnCollisionEnter", new Collision());
            Assert.InRange(Prop.audio.pitch, 0.5f, 1.5f);
        }
    }

    [Fact]
    public void PushDipsAndComesBackInHalfASecond()
    {
        Host.Load();
        Push.SendMessage("OnTrigger", true);
        Host.Frames(1, 0.25f);
        // A dip of 0.025 at 0.25 s and back to 0 at 0.5 s.
        Assert.Equal(-0.025f, Push.transform.localPosition.y, 4);
        Host.Frames(1, 0.25f);
        Assert.Equal(0f, Push.transform.localPosition.y, 4);
    }
}
