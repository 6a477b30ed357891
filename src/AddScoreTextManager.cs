/*
 * Shows one score popup for a skewered set of dangos. SetScoreText fills three dango score lines,
 * a combo rate and a total from a SendData, then SetTextsTween reveals them one after another and
 * destroys the popup. SetScoreText has to run first, because the tween leaves out any center or
 * bottom line whose text is empty. SendData collects the values: its KushiManager constructor
 * reads up to three dango colors, and SetData stores each score by Position.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class AddScoreTextManager : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI top;
    [SerializeField] private TextMeshProUGUI center;
    [SerializeField] private TextMeshProUGUI bottom;
    [SerializeField] private TextMeshProUGUI comboRate;
    [SerializeField] private TextMeshProUGUI total;

    [SerializeField] private Material materialRed;
    [SerializeField] private Material materialWhite;
    [SerializeField] private Material materialGreen;
    [SerializeField] private Material materialNomal;

    /// <summary>
    /// All five lines start hidden. Each appended step grows one line from zero height to its set
    /// scale, in order, and its OnPlay callback switches that line on as it begins.
    /// </summary>
    public void SetTextsTween()
    {
        top.gameObject.SetActive(false);
        center.gameObject.SetActive(false);
        bottom.gameObject.SetActive(false);
        comboRate.gameObject.SetActive(false);
        total.gameObject.SetActive(false);

        Sequence sequence = DOTween.Sequence();
        // From() animates from scale y 0 back to the scale the text already has. The top line
        // always takes part.
        sequence.Append(top.transform.DOScaleY(0f, 0.15f).From().SetEase(Ease.OutQuad).OnPlay(() => {top.gameObject.SetActive(true);}));
        // An empty text means a score of 0 (see SetDangoScoreText), and that line is left out of
        // the sequence. For example, with topScore 30, centerScore 0 and bottomScore 20, the
        // sequence shows top, bottom, rate and total.
        if(center.text != "")
            sequence.Append(center.transform.DOScaleY(0f, 0.15f).From().SetEase(Ease.OutQuad).OnPlay(() => {center.gameObject.SetActive(true);}));
        if(bottom.text != "")
            sequence.Append(bottom.transform.DOScaleY(0f, 0.15f).From().SetEase(Ease.OutQuad).OnPlay(() => {bottom.gameObject.SetActive(true);}));
        sequence.Append(comboRate.transform.DOScaleY(0f, 0.2f).From().SetEase(Ease.OutQuad).OnPlay(() => {comboRate.gameObject.SetActive(true);}));
        sequence.Append(total.transform.DOScaleY(0f, 0.3f).From().OnPlay(() => {total.gameObject.SetActive(true);}));
        // Puts a 0.2 second pause after the total appears and before the popup shrinks.
        sequence.Append(DOVirtual.DelayedCall(0.2f, () => sequence.Play()));
        // OnComplete is attached to the whole sequence, so the popup object is destroyed only
        // after it has shrunk to zero height.
        sequence.Append(transform.DOScaleY(0f, 0.1f).SetEase(Ease.InExpo)).OnComplete(() => {Destroy(gameObject);});
    }

    public void SetScoreText(SendData sendData)
    {
        SetDangoScoreText(ref top, sendData.topScore);
        SetTextMaterial(top, sendData.topColor);
		SetDangoScoreText(ref center, sendData.centerScore);
		SetTextMaterial(center, sendData.centerColor);
		SetDangoScoreText(ref bottom, sendData.bottomScore);
		SetTextMaterial(bottom, sendData.bottomColor);
        SetRateText(sendData.comboRate);
        SetTotalScore(sendData.totalScore);
    }

	/// <summary>
	/// A score of 0 becomes an empty string rather than "0", which is what keeps the line out of
	/// SetTextsTween.
	/// </summary>
	private void SetDangoScoreText(ref TextMeshProUGUI pos, int score)
    {
        if (score == 0)
        {
            pos.text = "";
            return;
        }
        pos.text = score.ToString();
    }

    private void SetTotalScore(int value)
    {
        total.text = value.ToString();
    }

    private void SetRateText(float rate)
    {
        // The char and the formatted string concatenate with one decimal place. For example, 1.5
        // gives "×1.5" and 2 gives "×2.0".
        comboRate.text = '×' + rate.ToString("0.0");
    }

    /// <summary>
    /// Any color other than red, green or white, including none, falls back to the normal material.
    /// </summary>
    private void SetTextMaterial(TextMeshProUGUI position, DangoColor color)
    {
        if (color == DangoColor.red)
            position.fontMaterial = materialRed;
        else if (color == DangoColor.green)
            position.fontMaterial = materialGreen;
        else if (color == DangoColor.white)
            position.fontMaterial = materialWhite;
        else
            position.fontMaterial = materialNomal;
    }

    /// <summary>
    /// Data handed to the popup. Scores default to 0, so unfilled positions stay hidden, and
    /// comboRate defaults to 1.0.
    /// </summary>
    public class SendData
    {
            public int topScore;
            public int centerScore;
            public int bottomScore;
            public float comboRate = 1.0f;
            public int totalScore;
            public DangoColor topColor;
            public DangoColor centerColor;
            public DangoColor bottomColor;

            public enum Position { top, center, bottom }

            public SendData()
            {
                topScore = 0;
                centerScore = 0;
                bottomScore = 0;
                comboRate = 1.0f;
                topColor = DangoColor.none;
                centerColor = DangoColor.none;
                bottomColor = DangoColor.none;
            }

            /// <summary>
            /// Takes colors only, leaving scores for SetData. Index 0 of GetDangoArray maps to top,
            /// 1 to center and 2 to bottom, and it expects at least one dango.
            /// </summary>
            public SendData(KushiManager kushiManager)
            {
                DangoManager[] dangosArr = kushiManager.GetDangoArray();
                topColor = dangosArr[0].color;
                // With fewer than three dangos, the remaining colors keep their default enum
                // value.
                if (dangosArr.Length == 1) return;
                centerColor = dangosArr[1].color;
                if (dangosArr.Length == 2) return;
                bottomColor = dangosArr[2].color;
            }

            /// <summary>
            /// A position that matches none of the three branches stores nothing.
            /// </summary>
            public void SetData(int score, SendData.Position position)
            {
                if (position == SendData.Position.top)
                    topScore = score;
                else if (position == SendData.Position.center)
                    centerScore = score;
                else if (position == SendData.Position.bottom)
                    bottomScore = score;
            }
    }
}
