/*
 * Drives the basic input flow. A press spawns a kushi at the pointer, pointer moves follow it, and
 * a flick skewers every dango above it, scores them, and sends it up then away. A release drops
 * it. A press has to come before a flick, since the flick uses kushiObject and kushiManager, and
 * gameMode false blocks press, move and flick.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
    [SerializeField] protected PlayerTouchManager playerTouchManager;
    [SerializeField] protected GameObject prefabKushi;//串
    [SerializeField] protected GameObject kushiObject;
    [SerializeField] protected KushiManager kushiManager;
    [SerializeField] protected ScoreManager scoreManager;
    [SerializeField] protected List<DangoMakerManager> DangoMakersList;
    [SerializeField] private GameEndManager gameEndManager;
    protected bool gameMode= true;

    void Start()
    {
        StartSetting();
    }

    public virtual void StartSetting()
    {
        foreach (DangoMakerManager dangoMaker in DangoMakersList)
        {
            dangoMaker.MainCreateLoops();
        }
        gameMode = true;
    }

    public virtual void OnPressAction(Vector2 position)
    {
        if (gameMode == false) return;
        kushiObject = Instantiate(prefabKushi);
        SetKushiVector(position);
        kushiManager = kushiObject.GetComponent<KushiManager>();
    }

    public virtual void OnPointChange(Vector2 position)
    {
        if (gameMode == false) return;
        SetKushiVector(position);
    }

    public virtual void OnFlickAction(Vector2 position)
    {
        if (gameMode == false) return;
        Vector2 kushiToPosition = position;
        // Negates the world y of the screen's bottom-left corner. This equals the top edge when
        // the view is centered on y 0: a bottom of -5 gives 5.
        kushiToPosition.y = getScreenTop();
        // Judging happens before ShotKushiMove, so the raycast starts from where the player let go
        // and not from the top of the screen.
        DangoJudge();
        kushiManager.ShotKushiMove(kushiToPosition);
        OnReleaseAction(position);
    }

    public virtual void OnReleaseAction(Vector2 position)
    {
        // A release can come without any kushi having been created.
        if (kushiManager == null) return;
        kushiManager.ReleaseKushi();
    }

    private float getScreenTop()
    {
        return -1f * Camera.main.ScreenToWorldPoint(Vector3.zero).y;
    }

    private void SetKushiVector(Vector2 position)
    {
        // Only y is clamped, to the range -5 to 0. For example, a pointer at (3, 2) places the
        // kushi at (3, 0).
        position.y = Mathf.Clamp(position.y, -5, 0);

        kushiObject.transform.position = position;
    }

    private void DangoJudge()
    {
        // Casts upward from the kushi without a distance limit, and offers every collider it hits.
        // KushizashiDango turns away dangos once the kushi is full, and dangos that are already
        // skewered.
        RaycastHit2D[] raycastHit2Ds = Physics2D.RaycastAll(kushiObject.transform.position, Vector3.up);
        foreach (RaycastHit2D hit in raycastHit2Ds)
        {
            GameObject dangoObject = hit.collider.gameObject;
            kushiManager.KushizashiDango(dangoObject);
        }

        // Slots and scoring only apply when at least one dango was skewered.
        if (kushiManager.GetDangoArray().Length != 0)
        {
            kushiManager.SortDangoPosition();
            scoreManager.AddScore(kushiManager);
        }
    }

    public virtual void GameEnd()
    {
        gameEndManager.GameEnd();
    }
}
