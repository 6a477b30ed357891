// Stand-in for TouchScript's missing parts: pointers, the gesture and layer manager instances, and the four
// gestures the game listens to, fed by the pointer input that the host hands to GestureManager.Instance.
using System;
using System.Collections.Generic;
using TouchScript.Gestures;
using TouchScript.Pointers;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TouchScript.Pointers
{
    /// <summary>
    /// One touch, at a screen position in pixels.
    /// </summary>
    public class Pointer
    {
        public Vector2 Position { get; set; }
    }
}

namespace TouchScript.Core
{
    public interface IGestureManager
    {
    }

    public interface ILayerManager
    {
    }

    /// <summary>
    /// Passes pointer input to every enabled gesture. The game's gestures cover the whole screen, so there is
    /// no layer hit-test.
    /// </summary>
    public sealed class GestureManagerInstance : MonoBehaviour, IGestureManager
    {
        static GestureManagerInstance instance;
        internal readonly List<Gesture> gestures = new List<Gesture>();

        public static GestureManagerInstance Instance => instance != null ? instance : instance = Hidden<GestureManagerInstance>();

        internal static T Hidden<T>() where T : MonoBehaviour
        {
            var host = new GameObject(typeof(T).Name);
            Object.DontDestroyOnLoad(host);
            return host.AddComponent<T>();
        }

        public void PointersPressed(PointerEventArgs e) => Send(e, (gesture, pointer) => gesture.Press(pointer));
        public void PointersUpdated(PointerEventArgs e) => Send(e, (gesture, pointer) => gesture.Move(pointer));
        public void PointersReleased(PointerEventArgs e) => Send(e, (gesture, pointer) => gesture.Release(pointer));

        void Send(PointerEventArgs e, Action<Gesture, Pointer> handle)
        {
            foreach (var gesture in gestures.ToArray())
                foreach (var pointer in e.Pointers)
                    try
                    {
                        handle(gesture, pointer);
                    }
                    catch (Exception exception)
                    {
                        Debug.LogException(exception);
                    }
        }
    }

    public sealed class LayerManagerInstance : MonoBehaviour, ILayerManager
    {
        static LayerManagerInstance instance;

        public static LayerManagerInstance Instance => instance != null ? instance : instance = GestureManagerInstance.Hidden<LayerManagerInstance>();
    }
}

namespace TouchScript.Gestures
{
    using TouchScript.Core;

    /// <summary>
    /// Registered with the gesture manager while enabled.
    /// </summary>
    public class Gesture : MonoBehaviour
    {
        /// <summary>
        /// Its pointer's last screen position.
        /// </summary>
        public Vector2 ScreenPosition { get; private set; }

        void OnEnable() => GestureManagerInstance.Instance.gestures.Add(this);
        void OnDisable() => GestureManagerInstance.Instance.gestures.Remove(this);

        internal virtual void Press(Pointer pointer) => ScreenPosition = pointer.Position;
        internal virtual void Move(Pointer pointer) => ScreenPosition = pointer.Position;
        internal virtual void Release(Pointer pointer) => ScreenPosition = pointer.Position;
    }

    public class PressGesture : Gesture
    {
        public event EventHandler<EventArgs> Pressed;

        internal override void Press(Pointer pointer)
        {
            base.Press(pointer);
            Pressed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ReleaseGesture : Gesture
    {
        public event EventHandler<EventArgs> Released;

        internal override void Release(Pointer pointer)
        {
            base.Release(pointer);
            Released?.Invoke(this, EventArgs.Empty);
        }
    }

    public class MetaGesture : Gesture
    {
        public event EventHandler<EventArgs> PointerUpdated;

        internal override void Move(Pointer pointer)
        {
            base.Move(pointer);
            PointerUpdated?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Flicked on a release that follows a move of at least MinDistance pixels within the last FlickTime seconds.
    /// </summary>
    public class FlickGesture : Gesture
    {
        readonly List<(float time, Vector2 position)> path = new List<(float, Vector2)>();
        public event EventHandler<EventArgs> Flicked;
        public float FlickTime { get; set; } = 0.1f;
        public float MinDistance { get; set; } = 100;

        /// <summary>
        /// The movement within the flick time that made the last flick.
        /// </summary>
        public Vector2 ScreenFlickVector { get; private set; }

        internal override void Press(Pointer pointer)
        {
            base.Press(pointer);
            path.Clear();
            path.Add((Time.time, pointer.Position));
        }

        internal override void Move(Pointer pointer)
        {
            base.Move(pointer);
            path.Add((Time.time, pointer.Position));
        }

        internal override void Release(Pointer pointer)
        {
            base.Release(pointer);
            int first = path.FindIndex(point => point.time >= Time.time - FlickTime);
            if (first < 0) return;
            var vector = pointer.Position - path[first].position;
            path.Clear();
            if (Math.Sqrt(vector.x * vector.x + vector.y * vector.y) < MinDistance) return;
            ScreenFlickVector = vector;
            Flicked?.Invoke(this, EventArgs.Empty);
        }
    }
}
