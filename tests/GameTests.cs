// The jobs of the game, played through the example's own scenes and the engine stand-in's frames.
// One class, so the tests run one at a time: the game keeps static state.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so PlayerPrefs.json is removed before every test
	/// and coins, switches, tutorial flag and best score start as on a first launch.
	/// </summary>
	public GameTests () => PlayerPrefs.DeleteAll ();

	static GameObject Find (string name) => SceneManager.objects.First (o => o.name == name);
	/// <summary>
	/// GetComponentInChildren gives null for an inactive object, so reading a hidden label throws;
	/// for btn_1 to btn_3 it finds the child count label.
	/// </summary>
	static string TextOf (string name) => Find (name).GetComponentInChildren<Text> ().text;
	static bool Playing (string name) => Find (name).GetComponent<AudioSource> ().isPlaying;
	static bool IsOn (string name) => Find (name).GetComponent<Toggle> ().isOn;

	/// <summary>Zombies on screen that still show a card.</summary>
	static ZoomileControls[] Zombies () => GameObject.FindGameObjectsWithTag ("zoombie")
		.Select (z => z.GetComponent<ZoomileControls> ()).Where (z => z.panel.active).ToArray ();

	static string Look (ZoomileControls zombie) => zombie.Zoombile.GetComponent<Animator> ().runtimeAnimatorController.name;
	static bool IsBoss (ZoomileControls zombie) => Look (zombie) is "animation/zoombo_3" or "animation/zoombo_7";

	static string Output (Action action)
	{
		var console = Console.Out;
		var output = new StringWriter ();
		Console.SetOut (output);
		try {
			action ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}

	/// <summary>A launch after the tutorial was done: Play, then Continue, which spawns the first zombie.</summary>
	static void Round ()
	{
		// The saved flag makes Continue skip the tutorial, so the round starts at once with one
		// zombie.
		PlayerPrefs.SetString ("isTutorial", "True");
		Program.Start ();
		Program.Click ("btnPlay");
		Program.Click ("btnContinue");
	}

	[Fact]
	public void Welcome_starts_with_sound_and_music_on_and_saves_the_switches ()
	{
		// The first launch flips both switches; the reload at the second Start shows they were
		// saved, and the play scene's music and a hit zombie's sound then stay silent.
		Program.Start ();
		Assert.True (IsOn ("tg_sound") && IsOn ("tg_music") && Playing ("WelcomeScreen"));
		Assert.False (Find ("panelSetting").active);
		Program.Click ("btnSetting");
		Assert.True (Find ("panelSetting").active);
		Program.Click ("tg_music");
		Assert.False (Playing ("WelcomeScreen"));
		Program.Click ("tg_sound");
		Program.Click ("btnClose");
		Assert.False (Find ("panelSetting").active);

		Program.Start ();
		Assert.False (IsOn ("tg_sound") || IsOn ("tg_music") || Playing ("WelcomeScreen"));
		Program.Click ("btnPlay");
		Assert.False (Playing ("Controls"));
		Program.Click ("btnContinue");
		var zombie = Zombies ().Single ();
		Program.Run ("check " + zombie.id + " 1");
		Assert.False (zombie.panel.active);
		Assert.False (zombie.GetComponent<AudioSource> ().isPlaying);
	}

	[Theory]
	[InlineData (true, false)]
	[InlineData (false, true)]
	public void Welcome_switches_show_each_saved_flag_and_music_follows_its_own (bool sound, bool music)
	{
		PlayerPrefs.SetString ("sound", sound.ToString ());
		PlayerPrefs.SetString ("music", music.ToString ());
		Program.Start ();
		Assert.Equal (sound, IsOn ("tg_sound"));
		Assert.Equal (music, IsOn ("tg_music"));
		Assert.Equal (music, Playing ("WelcomeScreen"));
	}

	[Fact]
	public void Play_opens_the_shop_that_buys_refuses_and_keeps_its_coins ()
	{
		// Starting coins are 3000: buy_3 is refused, buy_2 spends all 3000, and buy_1 is refused
		// at 0. After a reload the balance and the counts {0, 1, 0} come back, so purchases are
		// saved.
		Program.Start ();
		Assert.Contains ("banner shown", Output (() => Program.Click ("btnPlay")));
		Assert.True (Playing ("Controls"));
		Assert.Equal ("3000", TextOf ("txtCoint"));
		Program.Click ("buy_3");
		Assert.Equal ("3000", TextOf ("txtCoint"));
		Program.Click ("buy_2");
		Assert.Equal ("0", TextOf ("txtCoint"));
		Program.Click ("buy_1");
		Assert.Equal ("0", TextOf ("txtCoint"));

		Program.Start ();
		Program.Click ("btnPlay");
		Assert.Equal ("0", TextOf ("txtCoint"));
		Assert.Equal (new[] { 0, 1, 0 }, ControlsShop.It.shop.lstItem.Select (i => i.soluong));
	}

	[Theory]
	[InlineData ("buy_1", 1000, 0)]
	[InlineData ("buy_3", 5000, 2)]
	public void Shop_buys_with_a_balance_equal_to_the_price (string button, int price, int item)
	{
		// A balance exactly equal to the price is enough to buy.
		Program.Start ();
		Program.Click ("btnPlay");
		ControlsShop.It.shop.Coint = price;
		Program.Click (button);
		Assert.Equal ("0", TextOf ("txtCoint"));
		Assert.Equal (1, ControlsShop.It.shop.lstItem [item].soluong);
	}

	[Fact]
	public void Continue_starts_the_tutorial_at_first_launch_and_the_round_later ()
	{
		Program.Start ();
		Program.Click ("btnPlay");
		Program.Click ("btnContinue");
		Assert.False (Find ("pnlShop").active);
		Assert.Equal ("0", TextOf ("btn_1"));
		Assert.True (Find ("tutorial").active);
		Assert.Equal (3, Zombies ().Single ().id);

		Round ();
		Assert.False (Find ("tutorial").active);
		Assert.Single (Zombies ());
	}

	[Fact]
	public void Tutorial_stops_two_guided_zombies_then_ends_for_good ()
	{
		Program.Start ();
		Program.Click ("btnPlay");
		Program.Click ("btnContinue");
		// After 4.1 s the guided zombie has stopped: its x does not change over the next second
		// while the hint shows.
		Program.Wait (4.1f);
		var first = Zombies ().Single ();
		var x = first.transform.position.x;
		Program.Wait (1);
		Assert.Equal (x, first.transform.position.x);
		Assert.True (Find ("conceptsTutorial").active);

		// A repeated answer to the same zombie adds nothing, so the score stays at 100; the
		// tutorial then sends id 4, and answering it ends the tutorial and saves the flag.
		Program.Run ("check 3 1");
		Program.Run ("check 3 1");
		Assert.True (Find ("tutorial").active);
		Assert.Equal ("Score: 100", TextOf ("txtScore"));
		Assert.Equal (4, Zombies ().Single ().id);
		Program.Run ("check 4 1");
		Assert.False (Find ("tutorial").active);
		Assert.Equal ("True", PlayerPrefs.GetString ("isTutorial"));
		Program.Wait (3.1f);
		Assert.Equal (3, Zombies ().Length);
	}

	[Fact]
	public void An_answer_hits_each_zombie_with_that_card_and_a_type_2_takes_two ()
	{
		Round ();
		var zombie = Zombies ().Single ();
		// id % 11 + 1 never equals id (5 gives 6, 11 gives 1), so this is a wrong card: nothing is
		// hit and the score label stays empty. In these tests a second number n is worth 100 × n
		// points, as 0.75 giving 75 shows.
		Program.Run ("check " + (zombie.id % 11 + 1) + " 1");
		Assert.True (zombie.panel.active);
		Assert.Equal ("", TextOf ("txtScore"));
		Program.Run ("check " + zombie.id + " 0.75");
		Assert.Equal ("Score: 75", TextOf ("txtScore"));
		Assert.Equal ("addScore", Find ("txtScore").GetComponent<Animator> ().lastTrigger);
		Assert.True (zombie.GetComponent<AudioSource> ().isPlaying);
		Program.Wait (0.5f);
		Assert.False (zombie.gameObject.active);

		// Past 1000 points some zombies are type 2, drawn as zoombo_9 or zoombo_10.
		ZoomileControls second = null;
		// Each pass answers every zombie on screen with 11, 1100 points each, until one is drawn
		// as type 2; after 100 fruitless passes second stays null and the next line throws.
		for (int i = 0; i < 100 && second == null; i++) {
			foreach (var other in Zombies ())
				Controls.instance.check (other.id, 11);
			Program.Wait (1.5f);
			second = Zombies ().FirstOrDefault (z => Look (z) is "animation/zoombo_9" or "animation/zoombo_10");
		}
		Program.Run ("check " + second.id + " 1");
		Assert.True (second.panel.active);
		Program.Run ("check " + second.id + " 1");
		Assert.False (second.panel.active);
	}

	[Fact]
	public void Passing_a_score_band_brings_one_boss_that_takes_three_hits ()
	{
		Round ();
		// 11 is worth 1100 points, enough to cross the band, so the only zombie that follows is a
		// boss.
		Program.Run ("check " + Zombies ().Single ().id + " 11");
		var boss = Zombies ().Single ();
		Assert.True (IsBoss (boss));
		for (int hit = 0; hit < 3; hit++) {
			Assert.True (boss.panel.active);
			Controls.instance.check (boss.id, 1);
		}
		Assert.False (boss.panel.active);
		Assert.Empty (Zombies ());

		Program.Wait (1.5f);
		// 2000 more points cross another band, and again exactly one boss is among the zombies.
		Program.Run ("check " + Zombies ().Single ().id + " 20");
		Assert.Single (Zombies (), IsBoss);
	}

	[Fact]
	public void Power_ups_clear_stop_and_slow_the_zombies_until_none_is_left ()
	{
		// The saved shop has no coins and counts 1, 2 and 1, shown on btn_1 to btn_3 in that
		// order; the test uses up every one.
		PlayerPrefs.SetString ("shop", "{\"Coint\":0,\"lstItem\":[{\"idItem\":1001,\"soluong\":1},{\"idItem\":1002,\"soluong\":2},{\"idItem\":1003,\"soluong\":1}]}");
		Round ();
		Assert.Equal ("1", TextOf ("btn_3"));
		var zombie = Zombies ().Single ();
		float Step ()
		{
			var x = zombie.transform.position.x;
			Program.Wait (1);
			return x - zombie.transform.position.x;
		}
		var speed = Step ();
		// btn_3 halves the speed and the first btn_2 stops the zombie; after the second btn_2 it
		// is moving again within 4.1 s.
		Program.Click ("btn_3");
		Assert.Equal (speed / 2, Step (), 3);
		Program.Click ("btn_2");
		Assert.Equal (0, Step (), 3);
		Program.Click ("btn_2");
		Program.Wait (4.1f);
		Assert.True (Step () > 0);

		var onScreen = Zombies ();
		// btn_1 drops the camera by 0.1 and hides every card on screen; after 0.5 s the camera is
		// back and all three counts are 0.
		Program.Click ("btn_1");
		Assert.Equal (-0.1f, Find ("Main Camera").transform.position.y);
		Assert.All (onScreen, z => Assert.False (z.panel.active));
		Program.Wait (0.5f);
		Assert.Equal (new Vector3 (0, 0, -10), Find ("Main Camera").transform.position);
		Assert.All (new[] { "btn_1", "btn_2", "btn_3" }, b => Assert.Equal ("0", TextOf (b)));

		Program.Wait (1.5f);
		onScreen = Zombies ();
		// With its count at 0, btn_1 does nothing: the camera and the cards stay.
		Program.Click ("btn_1");
		Assert.Equal (0, Find ("Main Camera").transform.position.y);
		Assert.All (onScreen, z => Assert.True (z.panel.active));
	}

	[Fact]
	public void A_zombie_at_the_barrier_ends_the_round_and_replay_keeps_coins_and_best_score ()
	{
		Round ();
		// After 200 points, 20 s lets the zombie reach the barrier: the end panel, an
		// interstitial, scores of 200 and coins of 3000 + 200 show the round's points are paid in,
		// and the zombies then keep their places and number.
		Program.Run ("check " + Zombies ().Single ().id + " 2");
		Assert.Contains ("interstitial shown", Output (() => Program.Wait (20)));
		Assert.True (Find ("panelEnd").active);
		Assert.Equal ("200", TextOf ("lblScore"));
		Assert.Equal ("200", TextOf ("lblBestScore"));
		Assert.Equal (3200, ControlsShop.It.shop.Coint);
		var frozen = Zombies ();
		var places = frozen.Select (z => z.transform.position.x).ToArray ();
		Program.Wait (3);
		Assert.Equal (places, frozen.Select (z => z.transform.position.x));
		Assert.Equal (frozen.Length, Zombies ().Length);

		// Replay keeps the 3200 coins, and a second round ending at 0 leaves the best score at
		// 200.
		Program.Click ("btnReplay");
		Assert.Equal ("3200", TextOf ("txtCoint"));
		Program.Click ("btnContinue");
		Program.Wait (20);
		Assert.Equal ("0", TextOf ("lblScore"));
		Assert.Equal ("200", TextOf ("lblBestScore"));
	}
}
