using UnityEngine;

/// <summary>
/// The script showing and hiding examples list.
/// </summary>
public class ExamplesList : MonoBehaviour 
{
    public RectTransform Content;

    /// <summary>
    /// Unity method Start
    /// </summary>
    private void Start()
    {
        // The list starts hidden.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Show or hide the list.
    /// </summary>
    public void ShowHide()
    {
        gameObject.SetActive(!gameObject.activeSelf);
        // Every toggle also resets the scroll content to its origin.
        Content.localPosition = Vector3.zero;
    }
}
