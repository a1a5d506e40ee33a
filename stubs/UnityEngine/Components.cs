// Stand-in for the Unity engine's built-in components: 2D circle colliders, renderers, audio and
// particles. Renderers and audio only hold their values; nothing is drawn or heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        static int nextId;
        internal int id = nextId++;

        public bool isTrigger;
        public Vector2 offset;

        internal virtual float WorldRadius { get { return 0; } }

        internal Vector2 WorldCenter { get { return transform.TransformPoint(offset); } }

        internal bool Overlaps(Collider2D other)
        {
            return Vector2.Distance(WorldCenter, other.WorldCenter) < WorldRadius + other.WorldRadius;
        }

        internal bool Contains(Vector2 p)
        {
            return Vector2.Distance(WorldCenter, p) <= WorldRadius;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>The world scale applies: the larger of x and y.</summary>
        internal override float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;

        public Collision2D(Collider2D other) { collider = other; }

        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>With a zero direction: every collider that contains the point.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Engine.CollidersAt(origin))
                hits.Add(new RaycastHit2D { collider = c });
            return hits.ToArray();
        }
    }

    public class Sprite : Object
    {
        public Vector2 size = new Vector2(100, 100);

        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Behaviour
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Remembers what it played; clip, play state and pause are only held.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        public bool paused;
        public List<AudioClip> played = new List<AudioClip>();

        public void PlayOneShot(AudioClip c) { played.Add(c); }

        public void Play()
        {
            isPlaying = true;
            paused = false;
            played.Add(clip);
        }

        public void PlayDelayed(float delay) { Play(); }

        public void Pause() { paused = true; }

        public void UnPause() { paused = false; }

        public void Stop()
        {
            isPlaying = false;
            paused = false;
        }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1;
        public Color startColor = Color.white;
        public int clears;

        public MainModule main { get { return new MainModule(this); } }

        public void Clear() { clears++; }

        /// <summary>Writes through to its particle system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public float startSize
            {
                get { return system.startSize; }
                set { system.startSize = value; }
            }

            public Color startColor
            {
                get { return system.startColor; }
                set { system.startColor = value; }
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>UI components give their object a RectTransform.</summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        public void SetNativeSize()
        {
            if (sprite != null)
                ((RectTransform)transform).sizeDelta = sprite.size;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
