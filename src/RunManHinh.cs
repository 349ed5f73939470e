/*
 * Shakes this object vertically, stepping local y through -0.1, 0, 0.1 and 0 at 0.1-second gaps
 * while keeping x at 0 and z at -10.
 */
using UnityEngine;
using System.Collections;

public class RunManHinh : MonoBehaviour {

	public static RunManHinh It;
	// Use this for initialization
	void Start () {
	
		It = this;
	}


	/// <summary>
	/// Must be run through StartCoroutine by the caller; the last step restores the resting
	/// position.
	/// </summary>
	public IEnumerator startRung()
	{
		gameObject.transform.localPosition = new Vector3 (0, -0.1f, -10);
		yield return new WaitForSeconds (0.1f);
		gameObject.transform.localPosition = new Vector3 (0, 0, -10);
		yield return new WaitForSeconds (0.1f);
		gameObject.transform.localPosition = new Vector3 (0, 0.1f, -10);
		yield return new WaitForSeconds (0.1f);
		gameObject.transform.localPosition = new Vector3 (0, 0, -10);
		Debug.LogError ("da rung");
	}
}
