// Stand-in for the Unity engine, not Unity: animation, sound, camera, rendering assets, webcam
// and the immediate-mode GUI, kept plain: they hold the state the game's scripts set and read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }
    public enum ScaleMode { ScaleToFit = 2 }
    public enum UserAuthorization { WebCam = 1 }

    /// <summary>Keeps its parameters; the current state is whatever Play last named.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        string state = "";

        /// <summary>
        /// Counts the base layer plus each index above 0 that was given a weight, rather than the
        /// layers of a controller.
        /// </summary>
        public int layerCount { get { return 1 + layerWeights.Keys.Count(k => k > 0); } }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float current = GetFloat(name);
            parameters[name] = dampTime > 0f ? current + (value - current) * Mathf.Clamp(deltaTime / dampTime, 0f, 1f) : value;
        }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        /// <summary>
        /// Here the state changes only through Play. Parameters never cause transitions, and a
        /// trigger stays set until ResetTrigger. In Unity the controller moves between states and
        /// consumes triggers. The layer index is ignored.
        /// </summary>
        public void Play(string stateName) { state = stateName.StartsWith("Base Layer.") ? stateName.Substring(11) : stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state != "" && (name == state || name == "Base Layer." + state); }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// isPlaying never turns false again here, unlike Unity, where it clears when the clip
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        float aspectField = -1f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in EngineHost.objects)
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }
        public float aspect { get { return aspectField > 0f ? aspectField : (float)pixelWidth / pixelHeight; } set { aspectField = value; } }

        /// <summary>A perspective ray from the camera through that pixel; z is ignored.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
            float x = (pos.x / pixelWidth * 2f - 1f) * tan * aspect, y = (pos.y / pixelHeight * 2f - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Renderer : Component
    {
        Material materialField;
        public Material[] materials = new Material[0];
        public Material material
        {
            get { return materialField ?? (materialField = materials.Length > 0 ? materials[0] : new Material((Shader)null)); }
            set { materialField = value; }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
        public Transform rootBone;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int subMeshCount = 1;

        /// <summary>Concatenates the meshes' vertices, one merged submesh or one per instance.</summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            // Vertices are appended untransformed. useMatrices is ignored and this CombineInstance
            // has no transform, whereas Unity moves each mesh by its matrix.
            vertices = combine.SelectMany(c => c.mesh.vertices).ToArray();
            subMeshCount = mergeSubMeshes ? 1 : combine.Length;
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public int subMeshIndex;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static Shader Find(string name) { return EngineHost.shaders.TryGetValue(name, out Shader s) ? s : null; }
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public float GetFloat(int nameID) { return floats.TryGetValue(nameID, out float v) ? v : 0f; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
    }

    public class Sprite : Object { }
    public class Texture : Object { }

    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    public class WebCamTexture : Texture
    {
        public string deviceName;
        public int requestedWidth, requestedHeight;
        public float requestedFPS;
        public bool isPlaying;

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            this.requestedWidth = requestedWidth;
            this.requestedHeight = requestedHeight;
            this.requestedFPS = requestedFPS;
        }

        public static WebCamDevice[] devices { get { return EngineHost.webCams.Select(n => new WebCamDevice { name = n }).ToArray(); } }
        public void Play() { isPlaying = EngineHost.webCams.Contains(deviceName); }
        public void Stop() { isPlaying = false; }
    }

    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { EngineHost.Drawn.Add(image); }
    }
}
