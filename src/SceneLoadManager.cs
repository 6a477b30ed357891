/*
 * Runs a door-style scene transition: LoadNextScene stores the target, source and ad flag, then
 * closes two UI doors. When they meet, the loading UI appears, the target scene loads additively
 * with its progress on a slider, and the source scene is unloaded. After loading, either an
 * interstitial ad is shown or the doors reopen and the "Load" scene is unloaded.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneLoadManager : MonoBehaviour
{
    [SerializeField]
    private GameObject leftDoor;
    [SerializeField]
    private GameObject rightDoor;
    private float openPositionValue; //ドアのx座標, 開扉時に使う
    private AsyncOperation async;
    [SerializeField]
    private GameObject loadingUI;

    [SerializeField]
    private Slider slider;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private GoogleAdsManager googleAdsManager;
    private bool showInter;
    private string fromName;
    private string loadName;

    public void LoadNextScene(string LoadName, string FromName, bool showAds)
    {
        loadName = LoadName;
        fromName = FromName;
        showInter = showAds;

        CloseDoor();
    }

    IEnumerator LoadScene()
    {
        async = SceneManager.LoadSceneAsync(loadName, LoadSceneMode.Additive);

        // The slider takes the current progress once per frame until isDone ends the loop.
        while(!async.isDone)
        {
            slider.value = async.progress;
            yield return null;
        }

        if(showInter)
        {
            googleAdsManager.ShowInter();
        }
        else
        {
            OpenDoor();
        }
    }

    void CloseDoor()
    {
        Sequence sequence = DOTween.Sequence();

        // The left door's x is saved before closing; OpenDoor returns the left door there and the
        // right door to its negation, so calling OpenDoor before any CloseDoor sends both to 0.
        openPositionValue = leftDoor.GetComponent<RectTransform>().localPosition.x;
        sequence.Append(leftDoor.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear))
            .Join(rightDoor.transform.DOLocalMoveX(0, 0.2f).SetEase(Ease.Linear))
            .OnComplete(() =>
            {
                loadingUI.SetActive(true);
                StartCoroutine(LoadScene());
                SceneManager.UnloadSceneAsync(fromName);
                audioSource.Play();
            });
    }

    public void OpenDoor()
    {
        loadingUI.SetActive(false);
        leftDoor.transform.DOLocalMoveX(openPositionValue, 0.5f)
            .SetEase(Ease.Linear);
        rightDoor.transform.DOLocalMoveX(-openPositionValue, 0.5f)
            .SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                SceneManager.UnloadSceneAsync("Load");
            });
    }

    //シーン切り替え
    void StartGame()
    {
        GameObject.Find("GameManager").GetComponent<KiwamiModeGameManager>().StartSetting();
    }
}
