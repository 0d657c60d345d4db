// Stand-in for the Unity engine's built-in components and assets: renderers, colliders, Physics2D, LayerMask, Camera, Canvas, Animator, Sprite, Font.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
    }

    public class Sprite : Object { }

    public sealed class Font : Object
    {
        public Font(string[] names, int size) { name = string.Join(", ", names); }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    /// <summary>A plain 2D collider is a unit box around its position (scaled with the object).</summary>
    public class Collider2D : Behaviour
    {
        internal virtual Vector2 Size { get { return new Vector2(1, 1); } }

        internal bool OverlapPoint(Vector2 p)
        {
            Vector3 s = transform.lossyScale, c = transform.position;
            return System.Math.Abs(p.x - c.x) <= System.Math.Abs(Size.x * s.x) / 2 && System.Math.Abs(p.y - c.y) <= System.Math.Abs(Size.y * s.y) / 2;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1, 1);
        internal override Vector2 Size { get { return size; } }
    }

    public static class Physics2D
    {
        /// <summary>The enabled collider of an active object under the point; where several overlap, the one with the lowest z.</summary>
        public static Collider2D OverlapPoint(Vector2 point)
        {
            Collider2D hit = null;
            foreach (var o in Host.objects)
                if (o.activeInHierarchy)
                    foreach (var c in o.components)
                        if (c is Collider2D col && col.enabled && col.OverlapPoint(point) && (hit == null || col.transform.position.z < hit.transform.position.z))
                            hit = col;
            return hit;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null };

        /// <summary>The built-in layers keep Unity's numbers; any other name gets the next free user layer (8 on).</summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }
    }

    /// <summary>An orthographic camera looking down -z: it sees orthographicSize above and below its position, times aspect sideways.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        public float aspect { get; set; } = 16f / 9f;
        public float fieldOfView { get; set; } = 60;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (position.y - c.y) / (2 * orthographicSize) + 0.5f, position.z - c.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (position.y - 0.5f) * 2 * orthographicSize, c.z + position.z);
        }
    }

    public sealed class Canvas : Behaviour { }

    /// <summary>Play records the state; a clip added for that state sends its events (SendMessage) when it has played its length.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, (float length, string[] events)> clips = new Dictionary<string, (float, string[])>();
        float left;
        bool playing;

        public float speed { get; set; } = 1;

        /// <summary>Stand-in only: the last state played.</summary>
        public string CurrentState { get; private set; }

        /// <summary>Stand-in only: a clip for a state, its length in seconds and the methods its events call at its end.</summary>
        public void AddClip(string state, float length, params string[] events) { clips[state] = (length, events); }

        public void Play(string stateName) { Play(stateName, 0, 0); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0); }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            CurrentState = stateName;
            playing = clips.TryGetValue(stateName, out var clip);
            left = playing ? clip.length * (1 - normalizedTime) : 0;
        }

        /// <summary>Called each frame while active and enabled: plays on, and at the clip's end sends its events.</summary>
        internal void Advance(float dt)
        {
            if (!playing || (left -= dt * speed) > 1e-6f) return;
            playing = false;
            foreach (var e in clips[CurrentState].events) if (this) gameObject.SendMessage(e);
        }
    }
}
