// Stand-in for Unity's built-in components and assets: Camera, Renderer, Material, textures, Sprite,
// LineRenderer, Canvas, Animator, audio, GUI, 2D colliders and Physics2D. Plain stand-ins that keep what
// they are told, so the player can show it; no sound, no drawing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;
        public Color backgroundColor;

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get { return EngineLoop.ActiveComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        // Screen and world points are the same here.
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material[] sharedMaterials = { new Material("Default") };

        /// <summary>
        /// Returns the shared material itself; Unity's Renderer.material gives the renderer its own
        /// copy on first use.
        /// </summary>
        public Material material { get { return sharedMaterials[0]; } set { sharedMaterials[0] = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] _positions = new Vector3[0];

        public int positionCount { get { return _positions.Length; } set { Array.Resize(ref _positions, value); } }

        public Vector3 GetPosition(int index) { return _positions[index]; }

        /// <summary>
        /// Replaces the whole array, so positionCount becomes positions.Length; in Unity,
        /// SetPositions keeps positionCount, and positionCount must be set first.
        /// </summary>
        public void SetPositions(Vector3[] positions) { _positions = (Vector3[])positions.Clone(); }

        public Color startColor = Color.white;
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(string name) { this.name = name; properties["_Color"] = Color.white; properties["_MainTex"] = null; }

        public Material(Shader shader) : this(shader != null ? shader.name : "Default") { }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        /// <summary>
        /// True only for _Color, _MainTex and names given to AddProperty, not for what the shader
        /// declares as in Unity.
        /// </summary>
        public bool HasProperty(string propertyName) { return properties.ContainsKey(propertyName); }

        /// <summary>The player declares a shader property the material has.</summary>
        public void AddProperty(string propertyName) { if (!HasProperty(propertyName)) properties[propertyName] = null; }

        public Color GetColor(string propertyName) { return properties.TryGetValue(propertyName, out var v) && v is Color c ? c : default(Color); }

        public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }

        public Texture GetTexture(string propertyName) { return properties.TryGetValue(propertyName, out var v) ? v as Texture : null; }

        public void SetTexture(string propertyName, Texture value) { properties[propertyName] = value; }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with that name; Unity returns null when no shader of that name
        /// exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn here: the destination keeps the source's pixels.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            if (source is RenderTexture from && dest != null)
                Array.Copy(from.pixels, dest.pixels, Math.Min(from.pixels.Length, dest.pixels.Length));
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture2D : Texture
    {
        Color32[] pixels;

        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        /// <summary>Copies from RenderTexture.active, as Unity reads back what a camera rendered.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int tx = destX + x, ty = destY + y;
                    if (tx < width && ty < height)
                        pixels[ty * width + tx] = from != null ? from.GetPixel((int)source.x + x, (int)source.y + y) : new Color32();
                }
        }

        public void Apply() { }

        /// <summary>The pixels as a PNG file (RGBA, top row first).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new System.IO.MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    var p = pixels[y * width + x];
                    raw.Write(new[] { p.r, p.g, p.b, p.a }, 0, 4);
                }
            }
            var z = new System.IO.MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Optimal, true))
                raw.WriteTo(zs);
            var png = new System.IO.MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(System.IO.Stream s, string type, byte[] data)
        {
            var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var b = new byte[4];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(b, data.Length);
            s.Write(b, 0, 4);
            s.Write(body, 0, body.Length);
            uint crc = 0xFFFFFFFF;
            foreach (var x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(b, ~crc);
            s.Write(b, 0, 4);
        }
    }

    public class RenderTexture : Texture
    {
        /// <summary>What the camera rendered into it, kept as plain pixels (nothing is drawn here).</summary>
        public readonly Color32[] pixels;

        public static RenderTexture active { get; set; }

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }

        public Color32 GetPixel(int x, int y) { return x < width && y < height ? pixels[y * width + x] : new Color32(); }
    }

    public class Sprite : Object
    {
        /// <summary>The player makes blank placeholder sprites named after what they show.</summary>
        public Sprite(string name) { this.name = name; }
    }

    public class Canvas : Behaviour { }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>
    /// No state machine runs: only Play changes State, and a trigger stays set instead of being
    /// reset when a transition uses it.
    /// </summary>
    public class Animator : Behaviour
    {
        /// <summary>Parameters as the game set them, and the state last played.</summary>
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        public string State = "";

        public void SetBool(string name, bool value) { Parameters[name] = value; }
        public void SetInteger(string name, int value) { Parameters[name] = value; }
        public void SetTrigger(string name) { Parameters[name] = "trigger"; }
        public bool GetBool(string name) { return Parameters.TryGetValue(name, out var v) && v is bool b && b; }
        public void Play(string stateName) { State = stateName; }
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
        public bool loop;
        float _startedAt = -1;

        /// <summary>Playing from Play until Stop, or until the clip's length has passed unless it loops.</summary>
        public bool isPlaying
        {
            // With no clip, a source counts as playing from Play until Stop; in Unity a source
            // with no clip does not play.
            get { return _startedAt >= 0 && (loop || clip == null || Time.time - _startedAt < clip.length); }
        }

        public void Play() { _startedAt = Time.time; }
        public void Stop() { _startedAt = -1; }
        /// <summary>
        /// Same as Stop: the next Play starts over, whereas Unity's Pause keeps the playback
        /// position so that UnPause resumes it.
        /// </summary>
        public void Pause() { _startedAt = -1; }
    }

    public enum TextAnchor { }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>The labels drawn in the last frame's OnGUI.</summary>
        public static readonly List<string> Labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal abstract bool Contains(Vector2 point);

        internal abstract bool Overlaps(Collider2D other);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(100, 100);

        /// <summary>
        /// Ignores the transform's rotation and scale, which Unity applies to the box.
        /// </summary>
        internal Vector2 Center { get { return (Vector2)transform.position + offset; } }

        internal override bool Contains(Vector2 p)
        {
            var c = Center;
            return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
        }

        internal override bool Overlaps(Collider2D other)
        {
            var b = other as BoxCollider2D;
            if (b == null)
                return false;
            Vector2 c = Center, d = b.Center;
            return Math.Abs(c.x - d.x) * 2 < size.x + b.size.x && Math.Abs(c.y - d.y) * 2 < size.y + b.size.y;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    public static class Physics2D
    {
        static List<Collider2D> Enabled()
        {
            return EngineLoop.ActiveComponents().OfType<Collider2D>().Where(c => c.enabled).ToList();
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The game only casts with a zero direction: the collider that contains the point.
            return new RaycastHit2D { collider = Enabled().LastOrDefault(c => c.Contains(origin)), point = origin };
        }

        /// <summary>
        /// Any two enabled colliders on different GameObjects that overlap raise trigger messages;
        /// Unity also needs an isTrigger collider and a Rigidbody2D.
        /// </summary>
        internal static void Step(HashSet<(Collider2D, Collider2D)> overlaps)
        {
            var list = Enabled();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                    if (list[i].gameObject != list[j].gameObject && list[i].Overlaps(list[j]))
                        now.Add((list[i], list[j]));
            foreach (var pair in now.Where(p => !overlaps.Contains(p)).ToList())
                Trigger(pair, "OnTriggerEnter2D");
            foreach (var pair in overlaps.Where(p => !now.Contains(p)).ToList())
                if (!pair.Item1.destroyed && !pair.Item2.destroyed)
                    Trigger(pair, "OnTriggerExit2D");
            overlaps.Clear();
            overlaps.UnionWith(now);
        }

        static void Trigger((Collider2D a, Collider2D b) pair, string message)
        {
            // Only enabled scripts hear the message; Unity also sends trigger messages to disabled
            // MonoBehaviours.
            foreach (var m in pair.a.GetComponents<MonoBehaviour>())
                if (m.enabled && !pair.a.destroyed)
                    EngineLoop.Send(m, message, pair.b);
            foreach (var m in pair.b.GetComponents<MonoBehaviour>())
                if (m.enabled && !pair.b.destroyed)
                    EngineLoop.Send(m, message, pair.a);
        }
    }
}
