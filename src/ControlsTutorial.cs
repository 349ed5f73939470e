/*
 * Runs a two-step intro. Each step spawns one fixed enemy, pauses it after 4 seconds and shows
 * conceptsTutorial. When the player clears that enemy, Controls.check calls upSteps, which
 * advances steps and re-enters startTutorial. At step 2 it clears Controls.isTutorial, hides
 * itself and raises complete.
 */
using UnityEngine;
using System.Collections;

public delegate void onCompleteTutorial ();

public class ControlsTutorial : MonoBehaviour {

	public GameObject conceptsTutorial;
	public GameObject zoombile;
	public RuntimeAnimatorController animatorunV;
	private int steps ;//bước hưóng dẫn
	/// <summary>
	/// Raised at step 2; Controls subscribes to record completion and begin spawning.
	/// </summary>
	public event onCompleteTutorial complete;

	public static ControlsTutorial instance;
	// Use this for initialization
	void Start () {
		instance = this;
		steps = 0;
		conceptsTutorial.SetActive (false);
	}

	public void startTutorial()
	{
		gameObject.SetActive (true);
		if (steps == 0) {
			conceptsTutorial.SetActive (false);
			GameObject _zoobo_ = Instantiate (zoombile, new Vector3(4.3f,Random.Range(-0.6f,-1.87f)), Quaternion.identity);
			_zoobo_.GetComponent<ZoomileControls> ().setData("zoombo_2",1,3);
			_zoobo_.GetComponent<ZoomileControls> ().unPause ();
			Debug.Log ("stop");
			StartCoroutine (stopZoombo (_zoobo_, 4f));
		} 


		if (steps == 1) {
			// Step 1 swaps in animatorunV so that the concept panel shows a different animation.
			conceptsTutorial.GetComponent<Animator> ().runtimeAnimatorController = animatorunV;

			conceptsTutorial.SetActive (false);
			GameObject _zoobo_ = Instantiate (zoombile, new Vector3(4.3f,Random.Range(-0.6f,-1.87f)), Quaternion.identity);
			_zoobo_.GetComponent<ZoomileControls> ().setData("zoombo_6",1,4);
			_zoobo_.GetComponent<ZoomileControls> ().unPause ();
			Debug.Log ("stop");
			StartCoroutine (stopZoombo (_zoobo_, 4f));
		
		} 

		if (steps == 2) {
			Controls.instance.isTutorial = false;
			gameObject.SetActive (false);
			// Hides this object before raising complete, so the panel is gone by the time spawning
			// starts.
			complete ();
		}	

	
	}

	/// <summary>
	/// Waits _delay seconds, then freezes the enemy and reveals the concept panel for the player to
	/// act on.
	/// </summary>
	IEnumerator stopZoombo(GameObject _zombo, float _delay)
	{
		yield return new WaitForSeconds (_delay);
	
		Debug.Log ("stop");
		_zombo.GetComponent<ZoomileControls> ().pause();
		conceptsTutorial.SetActive (true);
		StopCoroutine (stopZoombo (_zombo, _delay));

	}
		
	/// <summary>
	/// Advancing and re-entering startTutorial is the only way to move between steps.
	/// </summary>
	public void upSteps()
	{
		steps ++;
		startTutorial ();
	}

	// Update is called once per frame
	void Update () {
	}
}
