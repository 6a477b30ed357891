/*
 * Holds the dangos a kushi has skewered, in the order they were picked up, and snaps them onto the
 * slot objects in dangoPositions. On Start the kushi pops in; a shot moves it to a target, and a
 * release makes it fall and spin until it is destroyed. The ordering lines up with GetDangoArray,
 * so index i of that array sits in slot i.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class KushiManager : MonoBehaviour
{
    [SerializeField] private List<GameObject> dangoPositions = new List<GameObject>();
    [SerializeField] private List<GameObject> dangoList = new List<GameObject>();
    [SerializeField] private AudioClip knockSE;
    [SerializeField] private AudioClip kushizashiSE;
    [SerializeField] private AudioSource audioSource;

    void Start()
    {
        this.transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBounce);
    }

    public void ShotKushiMove(Vector2 toPosition)//発射して、タップポジションまで移動
    {
        transform.position = toPosition;
        audioSource.PlayOneShot(knockSE);
    }

    public DangoManager[] GetDangoArray()//0から上にかけて団子[]を作る
    {
        DangoManager[] dangoArray = new DangoManager[dangoList.Count];
        for (int i = 0; i < dangoArray.Length; i++)
        {
            // Reverses the pick-up order. With A, B, C added in that order, the array is C, B, A.
            dangoArray[i] = dangoList[dangoArray.Length - i - 1].GetComponent<DangoManager>();
        }
        return dangoArray;
    }

    public void KushizashiDango(GameObject dangoObject)
    {
        // Jumps any running tween on the kushi, such as the Start pop-in, to its end state before
        // the dango is attached.
        transform.DOComplete();
        DangoManager dangoManager = dangoObject.GetComponent<DangoManager>();
        if (dangoList.Count == dangoPositions.Count) return;//満席の時
        if (dangoManager.kushiZasareta) return;//刺さってる場合

        dangoObject.layer = 8;
        dangoManager.BeKushiZashi();
        dangoList.Add(dangoObject);
        // Parenting makes the dango fall with the kushi and be destroyed along with it.
        dangoObject.transform.SetParent(transform);
        audioSource.clip = kushizashiSE;
        audioSource.Play();
    }

    public void SortDangoPosition()
    {
        for (int i = 0; i < dangoList.Count; i++)
        {
            // The first dango added goes to the last slot. With three dangos, the order of
            // addition maps to slots 2, 1, 0.
            Vector3 toPosition = dangoPositions[dangoList.Count - i - 1].transform.position;
            // Each dango keeps its own x and takes only y and z from the slot.
            toPosition.x = dangoList[i].transform.position.x;
            dangoList[i].transform.position = toPosition;
        }
    }

    public void ReleaseKushi()
    {
        // The fall and the spin run together. Destruction waits for the 3 second spin to finish,
        // which comes after the 1.5 second fall.
        transform.DOMoveY(-10, 1.5f).SetEase(Ease.InSine);
        transform.DORotate(new Vector3(0, 0, Random.Range(-180f, 180f)), 3, RotateMode.Fast).SetEase(Ease.OutQuad)
        .OnComplete(() => { Destroy(gameObject);});
    }
}
