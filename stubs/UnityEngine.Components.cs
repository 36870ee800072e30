// Stand-in for the Unity engine (UnityEngine): renderers, the camera and its conversions, canvases,
// 2D colliders with Physics2D point hits, and Animator keeping the state the scripts set and read.
// Not Unity: a plain stand-in; rendering draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        public Material material = new Material();
        /// <summary>
        /// Only enabled and active in the hierarchy here; Unity's isVisible is true only while some
        /// camera renders the object.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }


    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
        public Vector2 size;
        /// <summary>The sprite's box in the world: its size scaled by the object's scale, around its position.</summary>
        public override Bounds bounds
        {
            get
            {
                // Centred on the position, ignoring the sprite's pivot and the object's rotation,
                // both of which shift or widen Unity's bounds.
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = Vector3.Scale(sprite.bounds.size, transform.lossyScale);
                return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
            }
        }
    }



    /// <summary>An orthographic camera: conversions between screen, viewport and world from its position, size and aspect.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float depth;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture;
        float? aspectOverride;

        public static Camera main
        {
            get
            {
                return EngineHost.gameObjects.Where(g => !g.isDestroyed && g.activeInHierarchy && g.tag == "MainCamera")
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }
        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
        public float aspect
        {
            get { return aspectOverride ?? (float)pixelWidth / pixelHeight; }
            set { aspectOverride = value; }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            // Uses only position, orthographicSize and aspect; the rotation and the orthographic
            // flag are ignored, unlike Unity.
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2f * orthographicSize) + 0.5f, w.z - p.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) { return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
        public Vector3 ViewportToScreenPoint(Vector3 v) { return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
        public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(ScreenToViewportPoint(s)); }
        public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
        /// <summary>Rendering draws nothing: the target holds the background colour.</summary>
        public void Render() { if (targetTexture != null) targetTexture.Fill(backgroundColor); }
    }


    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }

    /// <summary>A colour gradient; the scene gives its colours, which nothing here reads.</summary>
    [Serializable]
    public class Gradient { }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }
        /// <summary>
        /// Tests the axis-aligned box, so rotation and shape are ignored, where Unity tests the
        /// collider's real shape.
        /// </summary>
        public bool OverlapPoint(Vector2 point) { Bounds b = bounds; return b.Contains(new Vector3(point.x, point.y, b.center.z)); }
    }

    /// <summary>A box collider, sized from its object's sprite when added, as Unity does.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override void OnAdded()
        {
            SpriteRenderer sr = GetComponent<SpriteRenderer>();
            if (sr != null && sr.sprite != null) size = sr.sprite.bounds.size;
        }
        public override Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(new Vector3(size.x, size.y, 0f), transform.lossyScale);
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
            }
        }
    }



    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>Point hits: the enabled colliders on active objects whose box holds the point, in creation order.</summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            // Only colliders holding the origin are hit, with direction and distance ignored,
            // where Unity casts a ray and sorts hits by distance.
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.OverlapPoint(origin))
                .Select(c => new RaycastHit2D { collider = c, point = origin }).ToArray();
        }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction).FirstOrDefault(); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance).FirstOrDefault(); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault(); }
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) { }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        public float normalizedTime;
        public float length;
        public float speed;
        public bool IsName(string name) { return stateName == name || (stateName != null && stateName.EndsWith("." + name)); }
        public int fullPathHash { get { return Animator.StringToHash(stateName ?? ""); } }
    }


    /// <summary>Keeps the parameters, speed and current state the scripts set; the scene sets the entry state.</summary>
    public partial class Animator : Behaviour
    {
        public float speed = 1f;
        /// <summary>The current state's name; the scene sets the controller's entry state.</summary>
        public string currentState = "";
        public float stateTime;
        /// <summary>The state's length in seconds, for normalizedTime; the scene may set it.</summary>
        public float stateLength = 1f;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();

        /// <summary>
        /// Uses string.GetHashCode, not Unity's hash, so a hash value taken from Unity will not
        /// match.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }
        /// <summary>
        /// With no transitions here, a trigger is never consumed and never changes currentState.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; triggers.Add(name); }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; stateTime = normalizedTime * stateLength; }
        /// <summary>
        /// The hash is ignored and currentState keeps its name; only the time is set, where Unity
        /// switches to the hashed state.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime) { stateTime = normalizedTime * stateLength; }
        public void Play(int stateNameHash, int layer) { stateTime = 0f; }
        public void StopPlayback() { }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { stateName = currentState, normalizedTime = stateLength > 0f ? stateTime / stateLength : 0f, length = stateLength, speed = speed };
        }
        void Update() { stateTime += Time.deltaTime * speed; }
    }
}
