// Stand-in for UnityEngine asset and rendering/audio types (engine): ScriptableObject, TextAsset, Sprite,
// Texture2D, SpriteAtlas (UnityEngine.U2D), Mesh, MeshFilter, Material, Renderer, MeshRenderer, Camera,
// AudioClip, AudioSource, Animator, AnimationCurve/Keyframe. No drawing or sound: each keeps plain state
// (an Animator also sends the animation end events its data names).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Placeholders.Fill(so, 0);
            return so;
        }
    }

    public partial class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }

        public string text => Encoding.UTF8.GetString(_bytes);
        public byte[] bytes => _bytes;
    }

    public partial class Texture2D : Object { }

    public partial class Sprite : Object
    {
        private Texture2D _texture;
        public Texture2D texture => _texture ?? (_texture = new Texture2D { name = name });
    }

    public partial class Mesh : Object { }

    public partial class MeshFilter : Component
    {
        public Mesh mesh { get; set; } = new Mesh { name = "mesh" };
    }

    public partial class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly HashSet<string> _keywords = new HashSet<string>();

        public void SetColor(string property, Color value) => _colors[property] = value;
        public void EnableKeyword(string keyword) => _keywords.Add(keyword);
        public void DisableKeyword(string keyword) => _keywords.Remove(keyword);
    }

    public partial class Renderer : Component
    {
        private Material _material;
        public Material material { get => _material ?? (_material = new Material { name = name }); set => _material = value; }
    }

    public partial class MeshRenderer : Renderer { }

    // Top-down orthographic camera: looks along -y, world x/z map to screen x/y around the camera position.
    public partial class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                foreach (var root in EngineHost.AllRootObjects())
                    foreach (var cam in root.GetComponentsInChildren<Camera>())
                        if (cam.isActiveAndEnabled && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float unitsToPixels = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + (p.x - c.x) * unitsToPixels, Screen.height / 2f + (p.z - c.z) * unitsToPixels, c.y - p.y);
        }
    }

    public partial class AudioClip : Object
    {
        // A blank placeholder clip lasts one second, so play state can be observed.
        public float length { get; internal set; } = 1;
    }

    // Keeps play state; playback time runs with unscaled game time.
    public partial class AudioSource : Behaviour
    {
        private bool _playing;
        private double _startedAt;
        private float _offset;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;

        private float Elapsed => _playing ? _offset + (float)(Time._unscaledTime - _startedAt) : _offset;
        private float Length => clip != null ? clip.length : 0;

        public bool isPlaying => _playing && (loop || Elapsed < Length);

        public float time
        {
            get { float e = Elapsed; return loop && Length > 0 ? e % Length : Math.Min(e, Length); }
            set { _offset = value; _startedAt = Time._unscaledTime; }
        }

        public void Play() { _offset = 0; _startedAt = Time._unscaledTime; _playing = clip != null; }
        public void Pause() { _offset = Elapsed; _playing = false; }
        public void Stop() { _offset = 0; _playing = false; }
    }

    // Keeps its parameters. An animation's end event: setting a parameter true sends at once the message that the
    // prefab data names for it (_endEvents) to the components of its GameObject, as the animation's event would.
    public partial class Animator : Behaviour
    {
        [Serializable]
        private sealed class EndEvent { public string Parameter; public string Message; }

        [SerializeField] private List<EndEvent> _endEvents = new List<EndEvent>();
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();

        public static int StringToHash(string name) => name.Aggregate(17, (h, c) => unchecked(h * 31 + c));

        public void SetBool(int id, bool value)
        {
            _bools[id] = value;
            if (value && isActiveAndEnabled)
                foreach (var e in _endEvents)
                    if (StringToHash(e.Parameter) == id) MonoBehaviourMessages.Send(gameObject, e.Message, null);
        }
    }

    public partial struct Keyframe
    {
        public float time, value, inTangent, outTangent;

        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    // Cubic Hermite between keys using their tangents; clamped outside the keys; an empty curve is 0.
    [Serializable]
    public partial class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float t)
        {
            if (keys == null || keys.Length == 0) return 0;
            if (t <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (t > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0) return b.value;
                float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
                return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                     + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }
}

namespace UnityEngine.U2D
{
    // A blank atlas hands out a blank sprite for any name (a new one each call, as Unity clones them);
    // the sprites it lists (spriteCount/GetSprites) come from `<path>.json` (an array of names) when loaded.
    public partial class SpriteAtlas : Object
    {
        internal string[] SpriteNames = new string[0];

        public int spriteCount => SpriteNames.Length;

        public Sprite GetSprite(string spriteName) => new Sprite { name = spriteName };

        public int GetSprites(Sprite[] sprites)
        {
            int n = Math.Min(sprites.Length, SpriteNames.Length);
            for (int i = 0; i < n; i++) sprites[i] = GetSprite(SpriteNames[i]);
            return n;
        }
    }
}
