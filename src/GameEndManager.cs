/*
 * Plays the end screen. The end text pops in from 0.7 scale, and after 1.5 seconds the tap text
 * and return-title button appear while the tap text keeps fading out and back in. KillAll stops
 * every DOTween tween.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameEndManager : MonoBehaviour
{
    [SerializeField] GameObject textEnd;
    [SerializeField] GameObject textTap;
    [SerializeField] GameObject returnTitleButton;

    public void GameEnd()
    {
        Sequence sequence = DOTween.Sequence();
        
        textEnd.transform.DOScale(0.7f, 0.1f).From().SetEase(Ease.OutBounce).OnPlay(()=>{textEnd.SetActive(true);});
        
        // OnPlay fires after the 1.5 second delay, so the button shows up together with the
        // blinking text.
        textTap.GetComponent<TextMeshProUGUI>().DOColor(Color.clear, 0.5f).SetLoops(-1, LoopType.Yoyo).SetDelay(1.5f).OnPlay(()=>{textTap.SetActive(true);returnTitleButton.SetActive(true);});
    }

    public void KillAll()
    {
        DOTween.KillAll();
    }
}
