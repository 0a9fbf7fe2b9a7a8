// Stand-in for the game engine: objects, game objects and components, written from the scripts' calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum HideFlags { DontSave }

public class AddComponentMenu:Attribute { public AddComponentMenu(string menu) { } }

public class ExecuteInEditMode:Attribute { }

public class RequireComponent:Attribute { public RequireComponent(Type type) { } }

public class SerializeField:Attribute { }

public class Object
{
    public string    name;
    public HideFlags hideFlags;

    bool destroyed;

    static bool Alive(Object obj) => !(obj is null) && !obj.destroyed;

    public static implicit operator bool(Object obj) => Alive(obj);

    // A destroyed object equals null.
    public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);

    public static bool operator !=(Object a, Object b) => !(a==b);

    /// <summary>
    /// Destruction takes effect at once and sends no OnDestroy here; Unity waits until the end of
    /// the frame and calls OnDestroy itself.
    /// </summary>
    public static void Destroy(Object obj)
    {
        obj.destroyed = true;
        if (obj is Component part) part.gameObject.components.Remove(part);
        if (!(obj is GameObject go)) return;

        GameObject.live.Remove(go);
        foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
        go.transform.parent = null;
        foreach (Component c in go.components.ToArray()) Destroy(c);
    }

    public static T[] FindObjectsOfType<T>() where T:Object =>
        GameObject.live.SelectMany(go => go.components.Prepend<Object>(go)).OfType<T>().ToArray();
}

public sealed class GameObject:Object
{
    internal static List<GameObject> live = new();

    internal List<Component> components = new();

    public string    tag = "Untagged";
    public int       layer;
    public Transform transform { get; }

    public GameObject(string name, params Type[] types)
    {
        this.name = name;
        live.Add(this);
        transform = AddComponent<Transform>();
        foreach (Type type in types) Add(type);
    }

    Component Add(Type type)
    {
        Component part  = (Component)Activator.CreateInstance(type);
        part.gameObject = this;
        components.Add(part);
        return part;
    }

    public T AddComponent<T>() where T:Component => (T)Add(typeof(T));

    public T GetComponent<T>() where T:Component => components.OfType<T>().FirstOrDefault();

    public Renderer renderer => GetComponent<Renderer>();

    public static GameObject Find(string name) => live.Find(go => go.name==name);

    /// <summary>
    /// A method name no behaviour has is passed over silently; Unity's default SendMessage logs an
    /// error when nothing receives it.
    /// </summary>
    public void SendMessage(string method, object value = null)
    {
        foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
        {
            MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic);
            info?.Invoke(behaviour, info.GetParameters().Length==0? null: new[] { value });
        }
    }
}

public class Component:Object
{
    public GameObject  gameObject { get; internal set; }
    public Transform   transform => gameObject.transform;
    public string      tag       => gameObject.tag;
    public Renderer    renderer  => gameObject.renderer;
    public AudioSource audio     => GetComponent<AudioSource>();
    public Rigidbody   rigidbody => GetComponent<Rigidbody>();

    public T GetComponent<T>() where T:Component => gameObject.GetComponent<T>();

    public T GetComponentInChildren<T>() where T:Component =>
        GetComponent<T>() ?? transform.children.Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(c => !(c is null));

    public void SendMessage(string method, object value = null) => gameObject.SendMessage(method, value);
}

public class Behaviour:Component
{
    public bool enabled = true;
}

public class MonoBehaviour:Behaviour { }
