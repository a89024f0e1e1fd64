// Stand-in for the game engine: renderers, materials, meshes, texts and audio that only hold what the scripts set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Material() { }

        internal Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }

        public Texture mainTexture;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string property) { return colors.TryGetValue(property, out Color c) ? c : Color.white; }
        public void SetColor(string property, Color value) { colors[property] = value; }
        public float GetFloat(string property) { return floats.TryGetValue(property, out float f) ? f : 0f; }
        public void SetFloat(string property, float value) { floats[property] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// A plain field: reading it never makes a per-renderer copy, unlike Unity's
        /// Renderer.material, which instantiates one on first access.
        /// </summary>
        public Material material = new Material();

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            var o = (Renderer)src;
            enabled = o.enabled;
            material = new Material(o.material);
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            var o = (SpriteRenderer)src;
            sprite = o.sprite;
            color = o.color;
        }
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth = 1f;

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            startWidth = ((TrailRenderer)src).startWidth;
        }
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        /// <summary>
        /// Does nothing, unlike Unity, which computes normals from the vertices and triangles.
        /// </summary>
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;

        internal override void CopyFrom(Component src, Func<object, object> remap) { mesh = ((MeshFilter)src).mesh; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            text = ((TextMesh)src).text;
            color = ((TextMesh)src).color;
        }
    }

    public class Texture : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        // The host prints each clip that starts.
        public void Play()
        {
            // isPlaying stays true until Stop even for a clip that does not loop, unlike Unity,
            // where it turns false once the clip ends.
            isPlaying = true;
            if (clip != null) Engine.soundsStarted.Add(clip.name);
        }

        public void Stop() { isPlaying = false; }

        internal override void CopyFrom(Component src, Func<object, object> remap)
        {
            base.CopyFrom(src, remap);
            clip = ((AudioSource)src).clip;
            loop = ((AudioSource)src).loop;
        }
    }
}
