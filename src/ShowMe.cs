/*
 * Hides this object's Canvas at start, then shows it half a second later.
 */
using System.Collections;
using UnityEngine;

public class ShowMe : MonoBehaviour 
{
	IEnumerator Start()
	{
		var canvas = GetComponent<Canvas>();
		canvas.enabled = false;
		
		yield return new WaitForSeconds(0.5F);
		
		canvas.enabled = true;
	}
}
