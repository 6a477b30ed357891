/*
 * Turns TouchScript press, release, flick and pointer-update gestures into inspector-wired
 * UnityEvents that carry the touch position in world space. Handlers are attached in OnEnable and
 * detached in OnDisable, so events flow only while the component is enabled. Flicks are sorted by
 * dominant direction; only an upward flick raises the flick event, and any other direction is
 * reported as a release.
 */
using UnityEngine;
using UnityEngine.Events;
using TouchScript.Gestures;

/// <summary>
/// Serializable subclass so a Vector2-carrying UnityEvent can be shown and wired in the inspector.
/// </summary>
[System.Serializable]
public class Vector2UnityEvent: UnityEvent<Vector2>
{
}

public class PlayerTouchManager : MonoBehaviour
{
    public PressGesture    pressGesture;
    public ReleaseGesture  releaseGesture;
    public FlickGesture    flickGesture;
    public MetaGesture     metaGesture;
    [SerializeField]
    private Vector2UnityEvent pressEvent;
    [SerializeField]
    private Vector2UnityEvent pointChangeEvent;
    [SerializeField]
    private Vector2UnityEvent flickEvent;
    [SerializeField]
    private Vector2UnityEvent releaseEvent;

    void OnEnable()
    {
        pressGesture.Pressed           += OnPressed;
        releaseGesture.Released        += OnReleased;
        flickGesture.Flicked           += OnFlicked;
        metaGesture.PointerUpdated     += OnMeta;
    }

    void OnDisable()
    {
        pressGesture.Pressed    -= OnPressed;
        releaseGesture.Released -= OnReleased;
        flickGesture.Flicked    -= OnFlicked;
        metaGesture.PointerUpdated -= OnMeta;
    }

    void OnPressed(object sender, System.EventArgs e)
    {
        var position = GetPosition(sender);
        pressEvent.Invoke(position);
    }

    void OnReleased(object sender, System.EventArgs e)
    {
        var position = GetPosition(sender);
        releaseEvent.Invoke(position);
    }

    // 成功時の処理
    void OnFlicked(object sender, System.EventArgs e)
    {
        var flickPower    = flickGesture.ScreenFlickVector;
        Debug.Log("FlickPower: " + flickGesture.ScreenFlickVector);
        var flickPosition = GetPosition(sender);
        Debug.Log("FlickPosition:" + flickPosition);

        // Listeners still get a release for a sideways or downward flick, because every non-upward
        // flick goes to releaseEvent.
        if(JudgeFlickToVector(flickPower) == ToVector.positiveY)
        {
            flickEvent.Invoke(flickPosition);
        }
        else
        {
            releaseEvent.Invoke(flickPosition);
        }
    }

    // 指を動かしたときの処理
    void OnMeta(object sender, System.EventArgs e)
    {
        var position = GetPosition(sender);
        pointChangeEvent.Invoke(position);
    }

    Vector2 GetPosition(object sender)
    {
        // ScreenPosition is a Vector2, so the point converted has z = 0, and the Vector3 result
        // narrows back to Vector2 on return.
        var screenPosition    = (sender as Gesture).ScreenPosition;
        var worldPosition     = Camera.main.ScreenToWorldPoint(screenPosition);
        return worldPosition;
    }

    ToVector JudgeFlickToVector(Vector2 flickVector)
    {
        // Ties between axes go to X, and zero components count as positive: (3, 5) gives
        // positiveY, (-4, 4) gives negativeX, (0, 0) gives positiveX.
        if(Mathf.Abs(flickVector.x) >= Mathf.Abs(flickVector.y))
        {
            if(flickVector.x >= 0)
            {
                return ToVector.positiveX;
            }
            else
            {
                return ToVector.negativeX;
            }
        }
        else
        {
            if(flickVector.y >= 0)
            {
                return ToVector.positiveY;
            }
            else
            {
                return ToVector.negativeY;
            }
        }
    }

    public enum ToVector
    {
        positiveX,
        negativeX,
        positiveY,
        negativeY
    }
}
