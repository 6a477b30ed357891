/*
 * Tells a selected object whether it leads to a scene or a menu.
 */
using UnityEngine;

public class MenuObject : MonoBehaviour
{
    public NextType     nextType; //遷移先が他シーンかほかのOBJか
    public string       nextName; //遷移先のシーン名

    public GameObject   nextObject; //遷移先のOBJ

    public enum NextType
    {
        scene,
        menu
    }
}
