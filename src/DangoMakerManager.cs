/*
 * Spawns a random dango prefab at this object's position and sends it toward ToMovePosition.
 * MainCreateLoops spawns one immediately and then one every routine seconds, indefinitely.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DangoMakerManager : MonoBehaviour
{
    [SerializeField] private float routine = 2f;
    [SerializeField] private List<GameObject> prefabDangoList = new List<GameObject>();
    [SerializeField] private float moveSpeed = 1f;
    [SerializeField] private Transform ToMovePosition;

    public void MainCreateLoops()
    {
        float alpha = 0f;
        // Tweens a throwaway float over routine seconds on an endless loop. OnPlay spawns once at
        // the start and OnStepComplete spawns at the end of each loop, so a routine of 2 gives
        // spawns at 0, 2, 4 seconds and so on.
        DOTween.To(()=> alpha, num => alpha = num, routine, routine)
        .SetLoops(-1).OnPlay(()=>{CreateDango();})
        .OnStepComplete(()=>{CreateDango();});
    } 

    private void CreateDango()
    {
        GameObject dangoObject = Instantiate(prefabDangoList[Random.Range(0, prefabDangoList.Count)], transform.position, Quaternion.identity);
        DangoManager dangoManager = dangoObject.GetComponent<DangoManager>();
        // The travel time is 5 divided by moveSpeed. A moveSpeed of 1 gives 5 seconds and 2 gives
        // 2.5 seconds.
        dangoManager.ToMove(ToMovePosition.position, 5f/moveSpeed);
    }
}
