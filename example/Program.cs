// The start, and the host's part of the engine: builds the two scenes in code the way the engine
// would load them, delivers taps, runs frames and prints what is on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Game time moves only through SceneManager.NextFrame, which Start, a successful Click, check and
/// Wait call; show only reads the scene.
/// </summary>
public static class Program
{
	/// <summary>What a tap on each object of the loaded scene calls.</summary>
	static Dictionary<GameObject, Action> taps = new Dictionary<GameObject, Action> ();

	public static void Main ()
	{
		Start ();
		string line;
		while ((line = Console.ReadLine ()) != null)
			Run (line);
	}

	/// <summary>
	/// Builders must be registered before LoadLevel looks the scene up by name. Load runs Awake and
	/// the NextFrame here runs Start, so both are done before any input; calling it again rebuilds
	/// the welcome scene from scratch.
	/// </summary>
	public static void Start ()
	{
		SceneManager.scenes ["WelcomeScreen"] = WelcomeScreen;
		SceneManager.scenes ["PlayScreen"] = PlayScreen;
		Application.LoadLevel ("WelcomeScreen");
		SceneManager.NextFrame ();
	}

	public static void Run (string line)
	{
		// The split keeps at most two parts: "check 3 0.75" gives argument "3 0.75" and numbers
		// ["3", "0.75"]. An empty line has no words, so the usage is printed.
		var words = line.Split (' ', 2, StringSplitOptions.RemoveEmptyEntries);
		var argument = words.Length > 1 ? words [1].Trim () : "";
		var numbers = argument.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault ()) {
		case "click":
			Click (argument);
			break;
		// Only the count of numbers is checked, so a word that is not a number makes Parse throw.
		// With no Controls instance the check is skipped, but a frame still runs.
		case "check" when numbers.Length == 2:
			Controls.instance?.check (int.Parse (numbers [0]), float.Parse (numbers [1], CultureInfo.InvariantCulture));
			SceneManager.NextFrame ();
			break;
		case "wait" when numbers.Length == 1:
			Wait (float.Parse (numbers [0], CultureInfo.InvariantCulture));
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("commands: click NAME, check ID SCORE, wait SECONDS, show");
			break;
		}
	}

	/// <summary>Taps the object if it is on screen, then runs the rest of that frame.</summary>
	public static void Click (string name)
	{
		// Only objects registered by Tappable can be hit, and only while active in hierarchy, so a
		// button under a hidden panel is reported as not there.
		var target = taps.Keys.FirstOrDefault (o => o.name == name && o.active);
		if (target == null) {
			Console.WriteLine (name + " is not there");
			return;
		}
		taps [target] ();
		SceneManager.NextFrame ();
	}

	public static void Wait (float seconds)
	{
		// At 60 frames a second, 4.1 s gives 246 frames and 0.5 s gives 30.
		for (int i = 0; i < Math.Round (seconds * 60); i++)
			SceneManager.NextFrame ();
	}

	/// <summary>The renderer's stand-in: each active object with what it shows.</summary>
	static void Show ()
	{
		foreach (var o in SceneManager.objects.Where (o => o.active)) {
			var shown = o.name + " " + o.transform.position;
			if (o.GetComponent<Text> () != null)
				shown += " text=\"" + o.GetComponent<Text> ().text + "\"";
			if (o.GetComponent<Toggle> () != null)
				shown += o.GetComponent<Toggle> ().isOn ? " on" : " off";
			if (o.GetComponent<SpriteRenderer> ()?.sprite != null)
				shown += " sprite=" + o.GetComponent<SpriteRenderer> ().sprite.name;
			if (o.GetComponent<AudioSource> ()?.isPlaying == true)
				shown += " (playing)";
			Console.WriteLine (shown);
		}
	}

	static GameObject Make (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var o = new GameObject (name);
		o.transform.parent = parent?.transform;
		o.transform.localPosition = new Vector3 (x, y, z);
		return o;
	}

	static GameObject Tappable (string name, GameObject parent, Action<GameObject> tap)
	{
		var o = Make (name, parent);
		// The closure captures o, so each action gets the very object it was made for.
		taps [o] = () => tap (o);
		return o;
	}

	/// <summary>A tap flips the switch, then tells the screen which switch changed.</summary>
	static GameObject Switch (string name, ControlsWellComeScreen controls)
	{
		// The switch sits under the settings panel, so it can only be tapped while that panel
		// shows; the flip happens before onChangeSound gets the object.
		var toggle = Tappable (name, controls.panelSetting, o => {
			o.GetComponent<Toggle> ().isOn = !o.GetComponent<Toggle> ().isOn;
			controls.onChangeSound (o);
		});
		toggle.AddComponent<Toggle> ();
		return toggle;
	}

	static Text Label (string name, GameObject parent) => Make (name, parent).AddComponent<Text> ();

	/// <summary>
	/// Only wiring: Load calls Awake after the builder returns, so every field is set first.
	/// </summary>
	static void WelcomeScreen ()
	{
		// Load empties the object list but not this table; without clearing, the old scene's
		// objects would still be active and tappable.
		taps.Clear ();
		var screen = Make ("WelcomeScreen");
		var controls = screen.AddComponent<ControlsWellComeScreen> ();
		screen.AddComponent<AudioSource> ();
		controls.panelSetting = Make ("panelSetting");
		controls.tg_sound = Switch ("tg_sound", controls);
		controls.tg_music = Switch ("tg_music", controls);
		Tappable ("btnClose", controls.panelSetting, _ => controls.ClosePanel ());
		Tappable ("btnPlay", null, _ => controls.PlayClick ());
		Tappable ("btnSetting", null, _ => controls.Setting ());
		Tappable ("btnMoreGame", null, _ => controls.MoreGame ());
	}

	static void PlayScreen ()
	{
		taps.Clear ();
		Make ("Main Camera", null, 0, 0, -10).AddComponent<RunManHinh> ();

		// The zombie prefab lives outside the scene.
		int sceneSize = SceneManager.objects.Count;
		// From here to RemoveRange the zombie prefab is built: four objects counted from
		// sceneSize. Taking them out keeps the prefab out of Update, Show, the tag search and
		// collisions, and its behaviour never gets Awake; Instantiate puts clones into the scene
		// instead.
		var zombie = Make ("zoombie");
		zombie.tag = "zoombie";
		var zombieControls = zombie.AddComponent<ZoomileControls> ();
		zombie.AddComponent<AudioSource> ();
		zombie.AddComponent<Collider2D> ().size = new Vector2 (1, 1.5f);
		zombieControls.Zoombile = Make ("Zoombile", zombie);
		zombieControls.Zoombile.AddComponent<Animator> ();
		zombieControls.panel = Make ("panel", zombie);
		zombieControls.panel.AddComponent<SpriteRenderer> ();
		zombieControls.textMau = Make ("textMau", zombie);
		zombieControls.die = new RuntimeAnimatorController { name = "die" };
		SceneManager.objects.RemoveRange (sceneSize, SceneManager.objects.Count - sceneSize);

		var controlsObject = Make ("Controls");
		var controls = controlsObject.AddComponent<Controls> ();
		controlsObject.AddComponent<AudioSource> ();
		// Controls and the tutorial get the prefab itself to clone zombies from.
		controls.zoombile = zombie;
		controls.ZoombieParent = Make ("Zoombies");
		controls.txtScore = Label ("txtScore", null);
		controls.txtScore.gameObject.AddComponent<Animator> ();
		controls.panel = Make ("panelEnd");
		controls.lblScore = Label ("lblScore", controls.panel);
		controls.lblBestScore = Label ("lblBestScore", controls.panel);
		Tappable ("btnReplay", controls.panel, _ => controls.Replace ());

		controls.tutorial = Make ("tutorial");
		var tutorial = controls.tutorial.AddComponent<ControlsTutorial> ();
		tutorial.conceptsTutorial = Make ("conceptsTutorial", controls.tutorial);
		tutorial.conceptsTutorial.AddComponent<Animator> ();
		tutorial.zoombile = zombie;
		tutorial.animatorunV = new RuntimeAnimatorController { name = "unV" };

		var shopObject = Make ("Shop");
		var shop = shopObject.AddComponent<ControlsShop> ();
		shop.txtCOint = Label ("txtCoint", shopObject);
		shop.pnlShop = Make ("pnlShop", shopObject);
		foreach (var name in new[] { "buy_1", "buy_2", "buy_3" })
			Tappable (name, shop.pnlShop, shop.buy_item);
		Tappable ("btnContinue", shop.pnlShop, _ => shop.Continue ());
		shop.lstButton = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// The child label count is what the tests read for a button, through
			// GetComponentInChildren, since the button has no Text.
			shop.lstButton [i] = Tappable ("btn_" + (i + 1), shopObject, shop.use_item);
			Label ("count", shop.lstButton [i]);
		}

		// The barrier at x = -4 is a trigger 0.2 wide and 10 tall; against a zombie's 1 by 1.5 box
		// a contact starts once the centres are under 0.6 apart in x and 5.75 in y, and
		// OnTriggerEnter2D goes to the barrier's behaviours.
		var barrier = Make ("Break", null, -4);
		barrier.AddComponent<BreakControls> ();
		var box = barrier.AddComponent<Collider2D> ();
		box.isTrigger = true;
		box.size = new Vector2 (0.2f, 10);
	}
}
