/*
 * Runs the welcome screen. On start it hides the settings panel, plays this object's AudioSource
 * only if the shared music flag is set, and sets the toggles from the Cdata.instance flags. UI
 * callbacks open or close the panel, load the play scene and write toggle changes back to those
 * flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControlsWellComeScreen : MonoBehaviour
{
	public GameObject panelSetting;
	public GameObject tg_sound;
	public GameObject tg_music;


	private Cdata cdt;
	// Use this for initialization
	void Start ()
	{
		panelSetting.SetActive (false);
		cdt = new Cdata ();
		// Stopping first means playback depends only on the music flag.
		gameObject.GetComponent<AudioSource> ().Stop ();
		Debug.Log (Cdata.instance.isSound + "__" + Cdata.instance.isMusic);
		// Playback at start follows the music flag; each switch shows its own flag.
		if (Cdata.instance.isMusic) {
			gameObject.GetComponent<AudioSource> ().Play ();

		}	
		if (!Cdata.instance.isSound) {
			tg_sound.GetComponent<Toggle> ().isOn = false;
		}
		if (Cdata.instance.isMusic) {
			tg_music.GetComponent<Toggle> ().isOn = true;
		}	
		if (!Cdata.instance.isMusic) {
			tg_music.GetComponent<Toggle> ().isOn = false;
		}	

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void PlayClick ()
	{
		// The scene is loaded by name, so PlayScreen must be in the build settings.
		Application.LoadLevel ("PlayScreen");

	}

	public void Setting ()
	{

		panelSetting.SetActive (true);
	}

	public void MoreGame ()
	{

	}

	public void onChangeSound (GameObject _tg)
	{
		// Both toggles share this handler and are told apart by GameObject name, so their names
		// must differ.
		if (_tg.name == tg_sound.name) {
			if (_tg.GetComponent<Toggle> ().isOn) {
				Cdata.instance.setSound (true);
			} else {
				Cdata.instance.setSound (false);
			}
		} 
		if (_tg.name == tg_music.name) {
			if (_tg.GetComponent<Toggle> ().isOn) {
				// A music change takes effect at once on this object's AudioSource as well as in
				// the stored flag.
				gameObject.GetComponent<AudioSource> ().Play ();
				Cdata.instance.setMusic (true);
			} else {
				gameObject.GetComponent<AudioSource> ().Stop ();
				Cdata.instance.setMusic (false);
			}		
		}
	}

	public void ClosePanel ()
	{
		panelSetting.SetActive (false);
	}
}
