// The start: runs the scene as the engine would while a player walks through it.
using System;
using System.Linq;
using System.Reflection;

using UnityEngine;

using Core;
using Core.Triggers;

using Object = UnityEngine.Object;

// The constructor registers every game object in the static live list, so Load's Awake, OnValidate
// and Start reach them all.
Scene s = new Scene();
Host.Load();
// Find gives the first live object named Corner, or null, so this line needs Load to have made
// one.
Console.WriteLine($"load: camera at {s.View.transform.position}; wire corner at {GameObject.Find("Corner").transform.position}; music sources {Object.FindObjectsOfType<AudioSource>().Count(a => a.loop)}");

// The plate's behaviours get OnTriggerEnter with the player; four Update frames of 0.1 s follow.
s.Plate.SendMessage("OnTriggerEnter", s.Player);
Host.Frames(4);
Console.WriteLine($"onto plate: cube on {s.Cube.enabled}, turned {s.Cube.transform.localEulerAngles.y}; button at {s.Push.transform.localPosition}");

s.Plate.SendMessage("OnTriggerExit", s.Player);
Console.WriteLine($"off plate: cube on {s.Cube.enabled}; sound at {GameObject.Find("One shot audio").transform.position}");

// Ends only once the cube is enabled; each pass feeds the plug to the socket, runs one 0.1 s
// frame, and prints on frames 0, 10, 20 and the last.
for (int frame = 0; !s.Cube.enabled; frame++)
{
    s.Socket.SendMessage("OnTriggerStay", s.Plug);
    Host.Frames(1);
    if (frame%10==0 || s.Cube.enabled)
        Console.WriteLine($"plug at {s.Plug.transform.position}: lift _Index {s.Lift.Target.GetFloat("_Index")}, pitch {s.Lift.audio.pitch}, cube on {s.Cube.enabled}");
}

// The socket test expects a break force of 6; 10 exceeds it, so the joint gets OnJointBreak and is
// destroyed.
Host.Pull(s.Socket.GetComponent<FixedJoint>(), 10f);
s.Socket.SendMessage("OnTriggerExit", s.Plug);
Console.WriteLine($"plug pulled: lift on {s.Lift.enabled}");

// Yaw 180 points the view away from the eye, which looks along +z.
s.View.transform.eulerAngles = new Vector3(0f, 180f, 0f);
s.Painting.SendMessage("OnTriggerEnter", s.Player);
Console.WriteLine($"painting entered looking away: figure on {s.Figure.enabled}; eye fov {s.Eye.fieldOfView}");

s.View.transform.rotation = s.Eye.transform.rotation;
s.Painting.SendMessage("OnTriggerStay", s.Player);
Console.WriteLine($"turned to its view: figure on {s.Figure.enabled}");

s.Prop.SendMessage("OnCollisionEnter", new Collision());
Console.WriteLine($"prop knocked: pitch {s.Prop.audio.pitch}");

// OnDestroy reaches every behaviour before any object is destroyed, then every live object goes.
Host.Clear();

// One small scene with every component, set as a level sets it.
public class Scene
{
    public Camera   View, Eye;
    public Collider Player, Plug;
    public Cube     Cube;
    public Push     Push;
    public Trigger  Plate;
    public Power    Socket;
    public Lift     Lift;
    public Painting Painting;
    public Figure   Figure;
    public Wire     Wire;
    public Music    Music;
    public Prop     Prop;

    public Scene()
    {
        View = Make<Camera>("Main Camera", "MainCamera");
        View.gameObject.AddComponent<Iso>().Origin = new Vector3(0f, 0f, 2f);
        Player = Make<Collider>("Player", "Player");

        Cube = Make<Cube>("Cube", "", typeof(MeshRenderer));
        Cube.transform.position = new Vector3(2f, 0.5f, 0f);
        Push = Make<Push>("Push", "", typeof(MeshRenderer));
        // The stub parent setter keeps world position, so Push stays at local (0, 0, 0) and moving
        // Button then carries it to (-2, 0.5, 0).
        Push.transform.parent = new GameObject("Button").transform;
        Push.transform.parent.position = new Vector3(-2f, 0.5f, 0f);
        Plate = Make<Trigger>("Plate");
        Plate.Audio   = new AudioClip();
        Plate.Targets = new[] { Target(Cube), Target(Push) };
        Plate.Targets[1].Action = TriggerAction.OnTrigger;

        Socket = Make<Power>("Socket");
        Socket.transform.position = new Vector3(0f, 1f, -3f);
        Plug = Make<Collider>("Plug", "Power", typeof(Rigidbody));
        Lift = Make<Lift>("Lift", "", typeof(AudioSource));
        // Stub evaluation is linear: at 0.05 it gives 0.5, and past 0.1 it gives the last key's 1.
        Lift.Curve     = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.1f, 1f));
        Lift.Target    = new Material(null);
        Lift.Targets   = new[] { Target(Cube) };
        Socket.Targets = new[] { Target(Lift) };

        Painting = Make<Painting>("Painting");
        Painting.Toggle = true;
        Eye = Make<Camera>("Eye");
        Eye.transform.parent   = Painting.transform;
        // Set after parenting, so (0, 1, 2) is a world position; the figure at (0, 1, 6) is 4
        // units further along z.
        Eye.transform.position = new Vector3(0f, 1f, 2f);
        Make<Projector>("Projector").transform.parent = Painting.transform;
        Figure = Make<Figure>("Figure", "", typeof(MeshRenderer));
        Figure.renderer.material    = new Material(null);
        Figure.transform.position   = new Vector3(0f, 1f, 6f);
        Figure.transform.localScale = new Vector3(1f, 2f, 1f);
        Painting.Targets = new[] { Target(Figure) };

        Wire = Make<Wire>("Wire");
        Wire.Base     = new Mesh();
        Wire.Corner   = new Mesh();
        Wire.Material = new Material(null);
        // Three points make two segments; the wire test expects two base meshes and a corner at
        // (2, 0, 2).
        Wire.Points   = new[] { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 2f), new Vector3(2f, 0f, 2f) };

        Music = Make<Music>("Music");
        Music.Audio = new[] { new AudioClip(), new AudioClip() };
        Prop = Make<Prop>("Prop", "", typeof(AudioSource));
    }

    static T Make<T>(string name, string tag = "", params Type[] types) where T:Component =>
        new GameObject(name, types.Append(typeof(T)).ToArray()) { tag = tag }.GetComponent<T>();

    static TriggerTarget Target(Behaviour behaviour) => new TriggerTarget { GameObject = behaviour.gameObject, Behaviour = behaviour };
}

// The engine's part: sends the scene's messages, Update to enabled behaviours only.
public static class Host
{
    public static void Load()
    {
        // Each message goes to all behaviours before the next starts; Send snapshots the behaviour
        // list per message, so one added during Awake still gets OnValidate and Start.
        foreach (string message in new[] { "Awake", "OnValidate", "Start" })
            Send(message, false);
    }

    public static void Frames(int count, float deltaTime = 0.1f)
    {
        // deltaTime is static and keeps this value after the call returns.
        Time.deltaTime = deltaTime;
        for (int i = 0; i<count; i++)
            Send("Update", true);
    }

    // A joint pulled harder than its break force breaks and is destroyed.
    public static void Pull(FixedJoint joint, float force)
    {
        // A force equal to the break force leaves the joint in place.
        if (force<=joint.breakForce) return;
        joint.SendMessage("OnJointBreak", force);
        Object.Destroy(joint);
    }

    public static void Clear()
    {
        Send("OnDestroy", false);
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
            Object.Destroy(go);
    }

    /// <summary>
    /// Lookup uses the runtime type, public or not; the method is invoked with no arguments, so it
    /// must take none.
    /// </summary>
    static void Send(string message, bool enabledOnly)
    {
        foreach (MonoBehaviour behaviour in Object.FindObjectsOfType<MonoBehaviour>())
            if (behaviour.enabled || !enabledOnly)
                behaviour.GetType().GetMethod(message, BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic)?.Invoke(behaviour, null);
    }
}
