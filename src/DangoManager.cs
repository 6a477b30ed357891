/*
 * Moves a dango in a straight line and destroys it on arrival, unless BeKushiZashi first kills the
 * move and sets kushiZasareta.
 */
using UnityEngine;
using DG.Tweening;

public class DangoManager : MonoBehaviour
{
    public bool kushiZasareta;
    public DangoColor color;

    public void ToMove(Vector2 toPosition, float tweenTime)
    {
        transform.DOMove(toPosition, tweenTime).SetEase(Ease.Linear).OnComplete(() => {Destroy(gameObject);});
    }

    public void BeKushiZashi()
    {
        KillMoveTween();
        kushiZasareta = true;
    }

    public void KillMoveTween()
    {
        // Kills every tween on this transform, so the Destroy in the ToMove callback never runs.
        transform.DOKill();
    }
}
