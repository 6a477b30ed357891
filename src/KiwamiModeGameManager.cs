/*
 * Turns the base game into a limited number of shots. Each flick lowers KushiCount and shows what
 * remains before the normal flick runs. When the count reaches zero, input stops and the end
 * screen plays. LoadTitle passes the scene change to LoadInvokeManager on the same object.
 */
using TMPro;
using UnityEngine;

public class KiwamiModeGameManager : GameManager
{
    [SerializeField] private TextMeshProUGUI textKushiCount;
    [SerializeField] private int KushiCount = 2;

    public override void OnPressAction(Vector2 position)
    {
        base.OnPressAction(position);
    }

    public override void OnPointChange(Vector2 position)
    {
        base.OnPointChange(position);
    }

    public override void OnFlickAction(Vector2 position)
    {
        // Without this check, flicks after the end would keep lowering the counter.
        if (gameMode == false) return;
        KushiCount--;
        SetTextKushiCount();
        base.OnFlickAction(position);
        // The flick that uses the last shot still gets scored before the game ends. With a count
        // of 2, the second flick drops it to 0 and ends the game.
        if (KushiCount <= 0)
        {
            gameMode = false;
            base.GameEnd();
        }
    }

    public override void OnReleaseAction(Vector2 position)
    {
        base.OnReleaseAction(position);
    }

    private void SetTextKushiCount()
    {
        textKushiCount.text = "残り" + KushiCount;
    }

    public void LoadTitle()
    {
        GetComponent<LoadInvokeManager>().StartLoadScene("Title", "MainGame", true);
    }
}
