// Stand-in for the game engine: cameras, materials, resources, sound and physics parts, kept as
// values; nothing is rendered, heard or simulated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine;

public enum RenderTextureFormat { ARGB32 }

public enum TextureWrapMode { Repeat }

public enum FilterMode { Trilinear }

public class Camera:Behaviour
{
    public RenderTexture targetTexture;
    public int           cullingMask = -1;
    public float         aspect      = 1f;
    public float         fieldOfView = 60f;

    /// <summary>
    /// Tagged cameras count here even when disabled; Unity's Camera.main takes only an enabled one.
    /// </summary>
    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag=="MainCamera");
}

public class Projector:Behaviour
{
    public Material material;
    public float    nearClipPlane = 0.1f;
    public float    farClipPlane  = 100f;
    public float    aspectRatio   = 1f;
    public float    fieldOfView   = 60f;
    public int      ignoreLayers;
}

public class Shader:Object
{
    public static Shader Find(string name) =>
        Directory.EnumerateFiles(Resources.Root, "*.shader", SearchOption.AllDirectories)
            .Any(file => File.ReadAllText(file).Contains("Shader \""+name+"\""))? new Shader { name = name }: null;
}

public class Material:Object
{
    Dictionary<string, object> values   = new();
    HashSet<string>            keywords = new();

    public Shader shader;

    public Material(Shader shader) { this.shader = shader; }

    public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

    public void SetTexture(string name, Texture value) => values[name] = value;
    public void SetVector(string name, Vector4 value) => values[name] = value;
    public void SetFloat(string name, float value) => values[name] = value;
    public void EnableKeyword(string keyword) => keywords.Add(keyword);

    public Texture GetTexture(string name) => (Texture)values.GetValueOrDefault(name);
    public float GetFloat(string name) => (float)values[name];
    public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
}

public class Texture:Object
{
    public TextureWrapMode wrapMode;
    public FilterMode      filterMode;
}

public class Texture2D:Texture { }

public class RenderTexture:Texture
{
    public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { }
}

public static class Resources
{
    internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

    public static T Load<T>(string path) where T:Object
    {
        string dir = Path.Combine(Root, Path.GetDirectoryName(path));
        if (!Directory.Exists(dir) || Directory.GetFiles(dir, Path.GetFileName(path)+".*").Length==0) return null;

        T obj    = (T)Activator.CreateInstance(typeof(T));
        obj.name = Path.GetFileName(path);
        return obj;
    }
}

public class Renderer:Component
{
    public Material[] materials = { };
    public bool       useLightProbes;

    public Material material { get => materials.FirstOrDefault(); set => materials = new[] { value }; }

    /// <summary>
    /// Bounds here come from the transform's position and scale alone, whereas Unity's come from
    /// the mesh in world space.
    /// </summary>
    public Bounds bounds => new Bounds(transform.position, transform.localScale);
}

public class MeshRenderer:Renderer { }

public class MeshFilter:Component
{
    public Mesh mesh;
}

public class Mesh:Object { }

public class AudioClip:Object { }

public class AudioSource:Behaviour
{
    public AudioClip clip;
    public float     pitch  = 1f;
    public float     volume = 1f;
    public bool      loop;

    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    /// <summary>
    /// The object made here stays until destroyed by hand, while Unity removes it once the clip has
    /// played.
    /// </summary>
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
    {
        GameObject go         = new GameObject("One shot audio");
        go.transform.position = position;
        AudioSource source    = go.AddComponent<AudioSource>();
        source.clip           = clip;
        source.Play();
    }
}

public class Collider:Component { }

public class Collision { }

public class Rigidbody:Component { }

public class FixedJoint:Component
{
    public float     breakForce = float.PositiveInfinity;
    public Rigidbody connectedBody;
}
