/*
 * Scores each finished skewer and shows it: AddScore(KushiManager) builds a SendData from the
 * skewer, fills in per-piece scores and the combo rate, spawns a floating score text at the
 * skewer's screen position, and adds the total to a counter that tweens on screen. The last
 * SendData is kept in prevData so the next skewer's combo can compare against it.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class ScoreManager : MonoBehaviour
{
    private int totalScore = 0;
    [SerializeField]
    private TextMeshProUGUI textTotalScore;
    [SerializeField]
    private Canvas canvasScoreUI;
    [SerializeField]
    private GameObject prefabAddScoreText;
    [SerializeField]
    private Camera UICamera;

    void Awake()
    {
    }

    public void AddScore(KushiManager kushi)
    {
        AddScoreTextManager.SendData sendData = new AddScoreTextManager.SendData(kushi);

        CaluculateScore(ref sendData);
        SetAddScoreText(kushi.transform, sendData);
        AddScore(sendData.totalScore);

        // Must run after CaluculateScore, which reads prevData as the previous skewer.
        prevData = sendData;
    }
    private AddScoreTextManager.SendData prevData = new AddScoreTextManager.SendData();

    public void AddScore(int addValue)
    {
        int    fromTotalScore  = totalScore;
        totalScore            += addValue;

        // The label counts up from the old total to the new one over 0.5 s; totalScore is updated
        // at once, so a second call during the tween starts from the new value.
        DOTween.To(() => fromTotalScore, (num) => fromTotalScore = num, totalScore, 0.5f)
            .SetEase(Ease.OutExpo)
            .OnUpdate(() =>
            {
                textTotalScore.text = fromTotalScore.ToString() + " 極";
            });
    }

    public void SetAddScoreText(Transform transform, AddScoreTextManager.SendData sendData)
    {
        var screenPos = RectTransformUtility.WorldToScreenPoint(UICamera, transform.position);
        var addscoretext = Instantiate(prefabAddScoreText, screenPos, Quaternion.identity, canvasScoreUI.transform);
        addscoretext.SetActive(true);
        addscoretext.GetComponent<AddScoreTextManager>().SetScoreText(sendData);
        addscoretext.GetComponent<AddScoreTextManager>().SetTextsTween();
    }

    void CaluculateScore(ref AddScoreTextManager.SendData sendData)
    {
        // With no top colour the method returns early, leaving scores, combo rate and total as the
        // SendData constructor set them.
        if(sendData.topColor == DangoColor.none)
        {
            return;
        }
        else
        {
            sendData.topScore = 50;
            if(sendData.centerColor != DangoColor.none)
            {
                sendData.centerScore = 50;
                if(sendData.bottomColor != DangoColor.none)
                {
                    sendData.bottomScore = 50;
                }
            }
        }

        // 同色ならplus
        if(sendData.topColor == sendData.centerColor)
        {
            sendData.topScore    *= 2;
            sendData.centerScore *= 2;
        }
        
        // Each matching pair doubles both pieces: red, red, red gives 200 on each piece, 600 in
        // all; red, red, green gives 100 + 100 + 50 = 250.
        if(sendData.topColor == sendData.bottomColor)
        {
            sendData.topScore    *= 2;
            sendData.bottomScore *= 2;
        }
        
        if(sendData.centerColor == sendData.bottomColor)
        {
            sendData.centerScore    *= 2;
            sendData.bottomScore    *= 2;
        }

        sendData.comboRate = prevData.comboRate;
        // Matching the previous skewer's colours raises the combo, doubling it when top differs
        // from center and center from bottom and adding 1 otherwise; any change resets it to 1.
        if(sendData.topColor == prevData.topColor &&
            sendData.centerColor == prevData.centerColor &&
            sendData.bottomColor == prevData.bottomColor)
        {
            // なにか1色がでていたらコンボ、3色連で2倍
            if(sendData.topColor != sendData.centerColor &&
                sendData.centerColor != sendData.bottomColor)
            {
                sendData.comboRate *= 2;
            }
            else
            {
                sendData.comboRate++;
            }
        }
        else
        {
            sendData.comboRate = 1;
        }

        int sumScore = sendData.topScore + sendData.centerScore + sendData.bottomScore;
        // The cast drops any fractional part of comboRate before multiplying.
        sumScore    *= (int)sendData.comboRate;
        sendData.totalScore = sumScore;
    }

    void DebugData(AddScoreTextManager.SendData sendData)
    {
        Debug.Log("topColor:"      + sendData.topColor    + "\n"
                + "centerColor:"   + sendData.centerColor + "\n"
                + "bottomColor:"   + sendData.bottomColor + "\n"
                + "topScore:"      + sendData.topScore    + "\n"
                + "centerScore:"   + sendData.centerScore + "\n"
                + "bottomScore:"   + sendData.bottomScore);
    }
}
