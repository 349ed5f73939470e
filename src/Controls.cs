/*
 * Runs the play scene. Start sets up ads and music. Start_game then either starts spawning an
 * enemy every 1.5 seconds or runs the tutorial first and spawns once it completes. Spawned objects
 * come from a queue-backed pool, and check awards points for a cleared object. checkScore uses the
 * running score to lower the _max threshold that addQuai rolls against and to spawn a boss when a
 * new score band is entered. Lose stops spawning and shows the end panel, then moves the score
 * into the shop's coin balance. Other scripts reach this through the static instance, which is
 * only set in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GoogleAdsWP8;
using UnionAssets.FLE;


public class Controls : MonoBehaviour {
	private bool IsInterstitialAdReady;
	public GameObject zoombile;
	public static Controls instance;


	public bool isTutorial;



	/// <summary>
	/// Pool of spawned objects waiting for reuse; it is created in Awake so that add_zoombie_que
	/// works even before Start has run.
	/// </summary>
	public Queue<GameObject> lstQueZoombie;
	public GameObject ZoombieParent;


	private int  score;//điểm
	public Text txtScore;//text điểm
	public Button btnAccepts;
	public GameObject panel;
	/// <summary>
	/// Flips on each boss spawn, and each score band tests the opposite value, so entering the next
	/// band triggers exactly one boss while staying in a band triggers none.
	/// </summary>
	bool isAddBos;
	public GameObject tutorial;//Panel hướng dẫn
	//Form  endgame.
	public Text lblScore;//điểm endgame
	public Text lblBestScore;//điểm cao nhât

	/// <summary>
	/// Pools for the third setData argument: easy holds 1 to 5 and normal holds 6 to 11.
	/// </summary>
	int[] easy=new int[]{1,2,3,4,5};
	int[] normal=new int[]{6,7,8,9,10,11};



	/// <summary>
	/// spriteE is used when addQuai's roll is at or below _max; spriteN is used above it.
	/// </summary>
	string[] spriteE=new string[]{"zoombo_1","zoombo_2","zoombo_4","zoombo_5","zoombo_6","zoombo_8"};
	string[] spriteN=new string[]{"zoombo_9","zoombo_10"};
	int _min,_max;

	int Level;
	public bool isLose;
	void Awake ()
	{
		lstQueZoombie = new Queue<GameObject> ();

	}

	void create_zoombie()
	{
		for (int i = 0; i<20; i ++)
		{
			GameObject _zb = Instantiate (zoombile);
			_zb.transform.parent = ZoombieParent.transform;
			_zb.SetActive (false);
			lstQueZoombie.Enqueue (_zb);
		}
	}

	/// <summary>
	/// Deactivates the object and puts it back in the pool so that get_zoombie can hand it out
	/// again.
	/// </summary>
	public void add_zoombie_que (GameObject _zb)
	{
		_zb.SetActive (false);
		lstQueZoombie.Enqueue (_zb);
	}

	/// <summary>
	/// Reuses a pooled object when one is available, otherwise instantiates a new one, so the pool
	/// grows on demand; addQuai activates the result.
	/// </summary>
	private GameObject get_zoombie ()
	{
		GameObject _zb;
		if (lstQueZoombie.Count > 0) {
			_zb = lstQueZoombie.Dequeue ();
		} else {
			_zb = Instantiate (zoombile);
		}

		_zb.transform.parent = ZoombieParent.transform;

		return _zb;
	}


	// Use this for initialization
	void Start () {
		GoogleMobileAd.Init();
		
		// The string-named listener is the one that arms IsInterstitialAdReady; the Action
		// subscription below only logs.
		GoogleMobileAd.addEventListener("on_interstitial_ad_loaded", OnInterstitialAdLoaded);
		
		GoogleMobileAd.OnInterstitialLoaded += OnInterstitialLoaded;

		GoogleMobileAd.LoadInterstitialAd();

		GoogleMobileAd.CreateAdBanner (TextAnchor.UpperRight, GADBannerSize.BANNER);

		tutorial.SetActive (false); 
		isTutorial = true;
		instance = this;
		isLose = false;
		// With _max at 100 every roll from addQuai (1 to 99) is at or below it, so spawns use
		// spriteE until checkScore lowers the threshold.
		_min = 0;
		_max = 100;
		isAddBos = false;

		panel.SetActive (false);
		playSound ();
	}

	/// <summary>
	/// Skips the tutorial when Cdata's getTutorial is true; onComplete calls setTutorial once the
	/// tutorial finishes.
	/// </summary>
	public void Start_game()
	{
		if (Cdata.instance.getTutorial ()) {
			isTutorial = false;
			InvokeRepeating ("createZoombile", 0f, 1.5f);
		} else {
			tutorial.GetComponent<ControlsTutorial> ().startTutorial ();
			// Subscribing after startTutorial is enough, because complete is raised only later,
			// from upSteps at step 2.
			tutorial.GetComponent<ControlsTutorial> ().complete += onComplete;
		}
	}

	private void OnInterstitialAdLoaded()
	{
		
		IsInterstitialAdReady=true;
	}


	//sample 
	private void OnInterstitialLoaded()
	{
		
		Debug.Log( "OnInterstitialLoaded catched with C# Actions usage" );
	}

	/// <summary>
	/// Reloading PlayScreen rebuilds the scene, which resets score, pool and flags.
	/// </summary>
	public void Replace()
	{
		Debug.Log ("hiiii");
		Application.LoadLevel("PlayScreen");
	}


	/// <summary>
	/// Records the tutorial as done, then starts the same 1.5-second spawn loop used by Start_game.
	/// </summary>
	void onComplete()
	{
		Cdata.instance.setTutorial ();
		InvokeRepeating ("createZoombile", 0f, 1.5f);
	}


	// Update is called once per frame
	void Update () {


	}

	/// <summary>
	/// InvokeRepeating and CancelInvoke refer to this method by its string name, so renaming it
	/// silently stops spawning.
	/// </summary>
	void createZoombile()
	{	
		addQuai ();
	}

	/// <summary>
	/// Stops first so that a repeat call never layers playback; it plays again only when music is
	/// enabled in Cdata.
	/// </summary>
	void playSound()
	{
		gameObject.GetComponent<AudioSource> ().Stop ();
		if (Cdata.instance.isMusic) {
			gameObject.GetComponent<AudioSource> ().Play ();
		}
	}

	/// <summary>
	/// Scans every tagged object for a matching id, and every match scores, adding _score times 100
	/// truncated; for example, 0.456 adds 45. During the tutorial a match also advances the
	/// tutorial step.
	/// </summary>
	public void check(int _id, float _score)
	{
		GameObject[] lstZoombie = GameObject.FindGameObjectsWithTag ("zoombie");
		for (int i = 0; i < lstZoombie.Length; i++) {
			if (lstZoombie [i].GetComponent<ZoomileControls> ().id == _id) {
				lstZoombie [i].GetComponent<ZoomileControls> ().Destroy ();
				if (isTutorial) {
					ControlsTutorial.instance.upSteps ();
				}    
				score = score + (int)(_score * 100);
				Debug.Log (score);
				txtScore.GetComponent<Animator> ().SetTrigger ("addScore");
				txtScore.text = "Score: " + score;
				checkScore ();
			}
		}
	}

	//ra màm hình game kết thúc.
	public void Lose()
	{

		// Ends the spawn loop before telling the current tagged objects that the round is lost.
		CancelInvoke ("createZoombile");
		isLose = true;
		GameObject[] lstZombo = GameObject.FindGameObjectsWithTag ("zoombie");
		for (int i = 0; i < lstZombo.Length; i++) {
			lstZombo [i].GetComponent<ZoomileControls> ().youLose ();
		}
		panel.SetActive (true);
		lblScore.text = score + "";
		// Reads the best score back after setBestScore so that the label shows whatever Cdata
		// keeps.
		Cdata.instance.setBestScore (score);
		lblBestScore.text = Cdata.instance.getBestScore () + "";
		ControlsShop.It.shop.Coint += score;
		ControlsShop.It.save_coint ();


		// Shows the interstitial at most once per load, because the flag is cleared before
		// showing.
		if(IsInterstitialAdReady)
		{
			IsInterstitialAdReady =false;
			GoogleMobileAd.ShowInterstitialAd();
		}
	}

	/// <summary>
	/// Bands are above 1000, 3000, 6000, 10000 and 20000, with _max falling from 90 to 50. For
	/// example, at score 1500 Level becomes 1, _max becomes 90, isAddBos goes false to true and a
	/// boss spawns. At 3500 the flag goes true to false and the next boss spawns.
	/// </summary>
	public void checkScore()
	{

		if (score > 1000 && score <= 3000) {
			Level = 1;
			_min = 0;
			_max = 90;
			if (!isAddBos) {
				isAddBos = true;
				addBoss_type3 ();
			}
		}

		if (score > 3000 && score <= 6000) {
			Level = 2;
			_min = 0;
			_max = 80;
			if (isAddBos) {
				isAddBos = false;
				addBoss_type3 ();
			}
		}

		if (score > 6000 && score <= 10000) {
			Level = 3;
			_min = 0;
			_max = 70;
			if (!isAddBos) {
				isAddBos = true;
				addBoss_type3 ();
			}
		}

		if (score > 10000 && score <= 20000) {
			Level = 4;
			_min = 0;
			_max = 60;
			if (isAddBos) {
				isAddBos = false;
				addBoss_type3 ();
			}
		}

		if (score > 20000) {
			Level = 5;
			_min = 0;
			_max = 50;
			if (!isAddBos) {
				isAddBos = true;
				addBoss_type3 ();
			}
		}

	}

	/// <summary>
	/// Creates a fresh object rather than a pooled one, at world x 4.3. The roll 1 to 9 picks
	/// zoombo_3 on even values and zoombo_7 on odd values, with second argument 3 and a normal
	/// value.
	/// </summary>
	public void addBoss_type3()
	{
		GameObject _zoobo_ = Instantiate (zoombile, new Vector3(4.3f,Random.Range(-0.6f,-1.87f)), Quaternion.identity);

		int i = Random.Range (1, 10);
		if (i % 2 == 0) {
			_zoobo_.GetComponent<ZoomileControls> ().setData ("zoombo_3", 3, normal[Random.Range(0,normal.Length)]);
		} else {
			_zoobo_.GetComponent<ZoomileControls> ().setData ("zoombo_7", 3, normal[Random.Range(0,normal.Length)]);
		}
		_zoobo_.GetComponent<ZoomileControls> ().unPause ();
	}


	/// <summary>
	/// Rolls 1 to 99; at or below _max gives a spriteE type-1 spawn, above gives a spriteN type-2
	/// spawn, and the roll's parity picks easy or normal. For example, with _max 70 a roll of 84
	/// gives spriteN with an easy value.
	/// </summary>
	public void addQuai() {
		GameObject _zb = get_zoombie ();

		_zb.SetActive (true);

		// Uses the local position, so x 4.3 is relative to ZoombieParent.
		_zb.transform.localPosition = new Vector3 (4.3f, Random.Range (-0.6f, -1.87f));
		int _num = Random.Range (1, 100);

		if (_num <= _max) {

			if (_num % 2 == 0) {
				_zb.GetComponent<ZoomileControls> ().setData (spriteE [Random.Range (0, spriteE.Length)], 1, easy [Random.Range (0, easy.Length)]);
			} else {
				_zb.GetComponent<ZoomileControls> ().setData (spriteE [Random.Range (0, spriteE.Length)], 1, normal [Random.Range (0, normal.Length)]);
			}
		} else {
			if (_num % 2 == 0) {
				_zb.GetComponent<ZoomileControls> ().setData (spriteN [Random.Range (0, spriteN.Length)], 2, easy [Random.Range (0, easy.Length)]);
			} else {
				_zb.GetComponent<ZoomileControls> ().setData (spriteN [Random.Range (0, spriteN.Length)], 2, normal [Random.Range (0, normal.Length)]);
			}
		}
		_zb.GetComponent<ZoomileControls> ().unPause ();
	}

	/// <summary>
	/// Calls the Destroy method of ZoomileControls on every active tagged object.
	/// </summary>
	public void _attack_all()
	{
		GameObject[] lstZombo = GameObject.FindGameObjectsWithTag ("zoombie");
		for (int i = 0; i < lstZombo.Length; i++) {
			if (lstZombo [i].active) {
				lstZombo [i].GetComponent<ZoomileControls> ().Destroy ();
			}
		}
	}

	public void handle_delay()
	{
		GameObject[] lstZombo = GameObject.FindGameObjectsWithTag ("zoombie");
		for (int i = 0; i < lstZombo.Length; i++) {
			if (lstZombo [i].active) {
				Debug.Log (lstZombo.Length);
				// The coroutine runs on this component, so it stops if this object is disabled or
				// destroyed.
				StartCoroutine (lstZombo [i].GetComponent<ZoomileControls> ()._delay_speeds ());
			}
		}
	}

	/// <summary>
	/// Same pattern as handle_delay, but starts each object's _pause coroutine.
	/// </summary>
	public void handle_pause()
	{
		GameObject[] lstZombo = GameObject.FindGameObjectsWithTag ("zoombie");
		for (int i = 0; i < lstZombo.Length; i++) {
			if (lstZombo [i].active) {
				Debug.Log (lstZombo.Length);
				StartCoroutine (lstZombo [i].GetComponent<ZoomileControls> ()._pause ());
			}
		}
	}

}
