/*
 * Keeps the coin balance and three item counts in a ShopItem, stored as JSON under the PlayerPrefs
 * key "shop". Awake loads that record or seeds a new one. buy_item spends coins to raise a count,
 * and use_item spends a count to trigger an effect in Controls. Continue closes the shop and
 * starts the game. The buttons show the counts in reverse order, so lstButton[0] shows lstItem[2].
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class ControlsShop : MonoBehaviour {
	public ShopItem shop;

	public  Text txtCOint;
	public GameObject pnlShop;
	public GameObject[] lstButton;
	/// <summary>
	/// Set in Awake, which lets Controls.Lose add coins through it.
	/// </summary>
	public static  ControlsShop It;

	// Use this for initialization
	void Awake()
	{
		It = this;
		if (PlayerPrefs.HasKey ("shop")) {
			string _s = PlayerPrefs.GetString ("shop");
			Debug.LogWarning (_s);
			shop = JsonConvert.DeserializeObject<ShopItem> (_s);
		} else {
			// The first run seeds 3000 coins and items 1001 to 1003 at count 0, and writes them at
			// once.
			shop = new ShopItem ();
			shop.Coint = 3000;
			item _item1 = new item ();
			_item1.idItem = 1001;
			_item1.soluong = 0;
			item _item2 = new item ();
			_item2.idItem = 1002;
			_item2.soluong = 0;
			item _item3 = new item ();
			_item3.idItem = 1003;
			_item3.soluong = 0;
			shop.lstItem = new item[] { _item1, _item2, _item3 };
			PlayerPrefs.SetString ("shop", JsonConvert.SerializeObject (shop));
		}
		txtCOint.text =shop.Coint + "";
	}

	/// <summary>
	/// Serializes the whole shop, item counts included, not just the coins.
	/// </summary>
	public void save_coint()
	{
		PlayerPrefs.SetString ("shop", JsonConvert.SerializeObject( shop));
	}
	void Start () {
	
	}
	//Mua hàng
	public void buy_item(GameObject _btn_buy)
	{
		switch (_btn_buy.name) {
		case "buy_1":
			// A balance equal to the price buys.
			if (shop.Coint >= 1000) {
				shop.Coint -= 1000;
				shop.lstItem [0].soluong++;
			} else {
				Debug.LogWarning ("đéo đủ tiền");
			}
			break;
		case "buy_2":
			if (shop.Coint >= 3000) {
				shop.Coint -= 3000;
				shop.lstItem [1].soluong++;
			} else {
				Debug.LogWarning ("đéo đủ tiền");
			}
			break;
		case "buy_3":
			if (shop.Coint >= 5000) {
				shop.Coint -= 5000;
				shop.lstItem [2].soluong++;
			} else {
				Debug.LogWarning ("đéo đủ tiền");
			}
			break;
		default:
			break;
		}
		PlayerPrefs.SetString ("shop", JsonConvert.SerializeObject (shop));
		txtCOint.text = shop.Coint+ "";
	}

	/// <summary>
	/// Refreshes the reversed button labels before starting the game.
	/// </summary>
	public void Continue()
	{
		pnlShop.SetActive (false);
		lstButton [0].GetComponentInChildren<Text> ().text = shop.lstItem [2].soluong + "";
		lstButton [1].GetComponentInChildren<Text> ().text = shop.lstItem [1].soluong + "";
		lstButton [2].GetComponentInChildren<Text> ().text = shop.lstItem [0].soluong + "";
		Controls.instance.Start_game ();
	}
	//Sử dụng đạo cụ
	public void use_item(GameObject _btn)
	{
		switch (_btn.name) {
		case "btn_1":
			if (shop.lstItem [2].soluong > 0) {
				shop.lstItem [2].soluong--; 
				// The shake coroutine is started on this component rather than on RunManHinh.
				StartCoroutine (RunManHinh.It.startRung ());
				Controls.instance._attack_all ();
			} else {
				Debug.LogWarning ("Hết hàng");
			}
			break;
		case "btn_2":
			if (shop.lstItem [1].soluong > 0) {
				shop.lstItem [1].soluong--; 
				Controls.instance.handle_pause ();
			} else {
				Debug.LogWarning ("Hết hàng");
			}
			break;
		case "btn_3":
			if (shop.lstItem [0].soluong > 0) {
				shop.lstItem [0].soluong--; 
				Controls.instance.handle_delay ();
			} else {
				Debug.LogWarning ("Hết hàng");
			}
			break;
		}
		PlayerPrefs.SetString ("shop", JsonConvert.SerializeObject (shop));
		lstButton [0].GetComponentInChildren<Text> ().text = shop.lstItem [2].soluong + "";
		lstButton [1].GetComponentInChildren<Text> ().text = shop.lstItem [1].soluong + "";
		lstButton [2].GetComponentInChildren<Text> ().text = shop.lstItem [0].soluong + "";
	}
}

/// <summary>
/// Json.NET shape of one stored item; soluong is the owned count.
/// </summary>
public  class item
{
	public int idItem{ get; set;}
	public int soluong{ get; set; }
}
/// <summary>
/// Root of the stored JSON: coin balance plus items indexed 0 to 2.
/// </summary>
public class ShopItem
{
	public int Coint{ get; set; }
	public item[] lstItem{ get; set; }
}
