/*
 * Drives the title screen with a skewer the player drags and flicks. Press spawns a skewer at the
 * touch, moves follow it, and a flick raycasts upward from it; the first object hit is attached to
 * the skewer and its MenuObject decides whether to load a scene or swap in another menu. A banner
 * ad is requested on start and removed before a scene load, which goes through LoadInvokeManager.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleMananger : MonoBehaviour
{
    //empty kushi object
    private GameObject kushiObject;

    //kushi object (の元になるプレハブ)
    public GameObject prefabKushi;

    private KushiManager kushiManager;

    [SerializeField]
    private TextMeshProUGUI textTopFlick;

    [SerializeField]
    private GameObject openingMenuObject;

    private GoogleAdsManager googleAdsManager;

    void Start()
    {
        AnimationTextTopFlick();
        googleAdsManager = GetComponent<GoogleAdsManager>();
        googleAdsManager.RequestBanner();
    }

    public void OnPressAction(Vector2 position)
    {
        kushiObject = Instantiate(prefabKushi);
        SetKushiVector(position);
        kushiManager = kushiObject.GetComponent<KushiManager>();
    }

    public void OnPointChangeAction(Vector2 position)
    {
        SetKushiVector(position);
    }

    public void OnFlickAction(Vector2 position)
    {
        var setPosition = position;
        // The flick target keeps the touch x but uses the top of the view as y.
        setPosition.y = getScreenTop();
        // The hit object is parented to the skewer before the shot starts, so it travels with it.
        HitKushizashi();
        kushiManager.ShotKushiMove(setPosition);
        OnReleaseAction(position);
    }

    public void OnReleaseAction(Vector2 position)
    {
        kushiManager.ReleaseKushi();
    }

    void SetKushiVector(Vector2 position)
    {
        // Only y is limited, to [-5, 0]: y = 2 becomes 0, y = -7 becomes -5.
        position.y = Mathf.Clamp(position.y, -5f, 0f);
        kushiObject.transform.position = position;
    }

    float getScreenTop()
    {
        // ScreenToWorldPoint(0,0) is the bottom-left corner; negating its y gives the top edge for
        // a view centered on y = 0.
        return -1f * Camera.main.ScreenToWorldPoint(Vector3.zero).y;
    }

    void DangoJudge()
    {
        RaycastHit2D[] rayhit = Physics2D.RaycastAll(kushiObject.transform.position, Vector3.up);
        foreach(RaycastHit2D hit in rayhit)
        {
            GameObject dangoObject = hit.collider.gameObject;
            kushiManager.KushizashiDango(dangoObject);
        }
        if(kushiManager.GetDangoArray().Length != 0)
        {
            kushiManager.SortDangoPosition();
        }
    }
    
    void HitKushizashi()
    {
        RaycastHit2D hit = Physics2D.Raycast(kushiObject.transform.position, Vector3.up);
        // No collider means the ray hit nothing, so no transition happens.
        if(hit.collider == null)
        {
            return;
        }
        GameObject hitObject = hit.collider.gameObject;
        hitObject.transform.SetParent(kushiObject.transform);
        hitObject.transform.localPosition = Vector3.zero;
        ToNext(hitObject.GetComponent<MenuObject>());
    }

    //遷移
    void ToNext(MenuObject  menuObject)
    {
        switch(menuObject.nextType)
        {
            case MenuObject.NextType.scene:
                LoadSceneInvoke(menuObject.nextName);
                break;
            case MenuObject.NextType.menu:
                DeleteMenuObject();
                SetNextMenu(menuObject);
                break;
            default:
                break;
        }
    }

    //tweenで遷移と同時に削除
    void DeleteMenuObject()
    {
        // The local copy matters: SetNextMenu reassigns openingMenuObject right after, and a
        // lambda reading the field on completion would destroy the new menu.
        var tmpOpeningMenuObject = openingMenuObject;
        openingMenuObject.transform.DOScale(0, 0.5f)
            .SetEase(Ease.InBack)
            .OnComplete(() =>
            {
                Destroy(tmpOpeningMenuObject);
            });
    }

    //next obj set, show
    void SetNextMenu(MenuObject menu)
    {
        var nextObject = Instantiate(menu.nextObject);
        openingMenuObject = nextObject;
        nextObject.SetActive(true);
        // From() grows it from 0 to its own scale, and the 0.5 s delay waits for the old menu's
        // shrink.
        nextObject.transform.DOScale(0, 0.5f).From().SetEase(Ease.OutBack).SetDelay(0.5f);
    }

    //Flickしてね点滅
    void AnimationTextTopFlick()
    {
        textTopFlick.DOColor(Color.clear, 1.5f).From()
            .SetLoops(-1, LoopType.Yoyo);
    }

    //load scene invoke
    void LoadSceneInvoke(string loadSceneName)
    {
        googleAdsManager.RemoveBannerAds();
        GetComponent<LoadInvokeManager>().StartLoadScene(loadSceneName, "Title", false);
    }
    
    
    //作者ページに
    public void LoadURL()
    {
        Application.OpenURL("https://creator-page.example/fanbox");
    }
}
