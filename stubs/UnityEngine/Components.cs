// Stand-in for the Unity engine: cameras, 2D physics, audio, assets, events and UI components.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Orthographic. The screen is 1080x1920 portrait unless set.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1080;
        public int pixelHeight = 1920;

        /// <summary>
        /// The first enabled camera of the loaded scenes.
        /// </summary>
        public static Camera main =>
            SceneManager.Objects().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        float UnitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Vector3 ScreenToWorldPoint(Vector3 point) =>
            transform.position + new Vector3((point.x - pixelWidth / 2f) * UnitsPerPixel, (point.y - pixelHeight / 2f) * UnitsPerPixel, point.z);

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            var offset = point - transform.position;
            return new Vector3(offset.x / UnitsPerPixel + pixelWidth / 2f, offset.y / UnitsPerPixel + pixelHeight / 2f, offset.z);
        }
    }

    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera camera, Vector3 worldPoint) =>
            camera == null ? worldPoint : camera.WorldToScreenPoint(worldPoint);
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>
    /// Its size is in world units around its object's position.
    /// </summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>
        /// How far along the ray the box begins, 0 when the ray starts inside it.
        /// </summary>
        internal float? Distance(Vector2 origin, Vector2 direction)
        {
            Vector2 center = transform.position;
            float near = 0, far = float.PositiveInfinity;
            foreach (var (o, d, c, half) in new[] { (origin.x, direction.x, center.x, size.x / 2), (origin.y, direction.y, center.y, size.y / 2) })
            {
                if (d == 0)
                {
                    if (Math.Abs(o - c) > half) return null;
                    continue;
                }
                float t1 = (c - half - o) / d, t2 = (c + half - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : (float?)null;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>
        /// The nearest hit, or one whose collider is null.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => RaycastAll(origin, direction).FirstOrDefault();

        /// <summary>
        /// The enabled colliders of active objects in the loaded scenes, nearest first.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
            SceneManager.Objects().Select(o => o.GetComponent<BoxCollider2D>())
                .Where(box => box != null && box.enabled).Select(box => (box, distance: box.Distance(origin, direction)))
                .Where(hit => hit.distance != null).OrderBy(hit => hit.distance).Select(hit => new RaycastHit2D { collider = hit.box }).ToArray();
    }

    public class AudioClip : Object
    {
    }

    public class Material : Object
    {
    }

    /// <summary>
    /// Nothing is heard here: the played clip's name is written to the log.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play() => Debug.Log("Audio " + clip.name);
        public void PlayOneShot(AudioClip oneShot) => Debug.Log("Audio " + oneShot.name);
    }

    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action calls;

        public void AddListener(Action call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        event Action<T0> calls;

        public void AddListener(Action<T0> call) => calls += call;
        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace TMPro
{
    /// <summary>
    /// TextMeshPro's UI text.
    /// </summary>
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
        public UnityEngine.Material fontMaterial;
    }
}
