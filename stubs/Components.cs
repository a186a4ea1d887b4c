// Headless stand-in for Unity's built-in components and assets (UnityEngine): renderers and
// materials, audio (each play recorded), lights, cameras, text meshes, animators, and blank named
// placeholders for textures and fonts. Written from the scripts' calls; not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
        public Texture() { }
        public Texture(string name) { this.name = name; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored and only width and height are stored, whereas Unity uses
        /// it as the bit depth of the texture's depth buffer.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; name = "render texture " + width + "x" + height; }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
    }

    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        public Texture mainTexture;
        public Material(string name) { this.name = name; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public void Play() { if (clip != null) World.events.Add("sound: " + clip.name + " on " + name); }
        /// <summary>
        /// Does nothing in this stub, whereas Unity's Stop halts the clip this source is playing.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        /// <summary>
        /// volumeScale is ignored, so every one-shot is recorded the same way, whereas Unity
        /// multiplies the clip's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null) World.events.Add("sound: " + clip.name + " on " + name);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Animator : Behaviour
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
        public bool orthographic;
        bool customProjection;
        Matrix4x4 projection;

        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    var c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }

        /// <summary>
        /// In this stub, aspect is read-only and always the screen's width over height, whereas
        /// Unity's aspect follows the camera's viewport and scripts can also set it.
        /// </summary>
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (customProjection) return projection;
                if (orthographic)
                    return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
            set { projection = value; customProjection = true; }
        }

        /// <summary>World to camera space, where the camera looks down -Z (OpenGL's convention).</summary>
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 flip = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, -1));
                return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
            }
        }

        /// <summary>Screen pixels from the bottom left; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = worldToCameraMatrix.MultiplyPoint3x4(position);
            Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1);
            float w = clip.w == 0 ? 1 : clip.w;
            return new Vector3((clip.x / w + 1) / 2 * Screen.width, (clip.y / w + 1) / 2 * Screen.height, -view.z);
        }
    }
}

/// <summary>
/// Stand-in for the outside IndieEffects image-effect script: its static texture would hold the
/// screen grab. No renderer runs here, so it is a blank texture of the screen's size, made on wake.
/// </summary>
public class IndieEffects : UnityEngine.MonoBehaviour
{
    public static UnityEngine.Texture renderTexture;
    void Awake() { renderTexture = new UnityEngine.RenderTexture(UnityEngine.Screen.width, UnityEngine.Screen.height, 0); }
}
