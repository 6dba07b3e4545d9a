/*
 * Runs the gun store screen. It shows each gun's remaining play time and the grenade count, sells
 * time and grenades for the cash saved in PlayerPrefs under "total_cash", and opens one result
 * popup at a time. AddGunTime checks the price against that cash, subtracts it, adds the bought
 * time or grenades, and then refreshes the texts and the cash label held by GameController.
 * GunStoreController.Instance supplies the gun list, the prices and the stored amounts. Each popup
 * opener except BuyWeapon first hides the others through DisableAll, and the rewarded video button
 * hands off to IntegrationManager or shows the video-unavailable popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GunStoreUICnotroller : MonoBehaviour {
	public Text ShotGunText,MP5Text,M4Text,AK47Text,GrenadeText;
	public Text ItemName;
	public GameObject NextButton;
	public GameObject SkinPanel;
	GameController ref_GameController;
	ButtonClickActions ref_ButtonClickActions;
	/// <summary>
	/// Remembers the last item passed to AddGunTime so OpenPurchaseTime can name it in its message.
	/// </summary>
	string SelectedItemName=string.Empty;
	public GameObject NotEnoughMoney,PurchaseTimeUp,EarnedCash,VideoNotAvaible;
	void Awake(){
		// ref_GameController is still null at this point, so UpdateCashText looks up
		// GameController itself.
		UpdateCashText ();
		ref_GameController = FindObjectOfType <GameController> ();
		ref_ButtonClickActions = FindObjectOfType <ButtonClickActions> ();
	}
	void Start () {
		UpdateAllText ();
	}	
	public void UpdateAllText(){
		foreach (GunStoreController.GunStats g in GunStoreController.Instance.AllGunsStat) {
			// Seconds are rounded and split into a zero-padded mm:ss string; for example 125.4
			// rounds to 125, which gives 2 minutes and 5 seconds, shown as "02:05".
			float time = Mathf.Round (GunStoreController.Instance.GetGunTime (g.GunName));
			float gmins = Mathf.Floor (time / 60);
			float gsecs = (time % 60);
			string tempTime= string.Empty;
			if (Mathf.Round (gmins) >= 0 && Mathf.Round (gmins) < 10) {
				tempTime= "0" + Mathf.Round (gmins);
			} else {
				tempTime=""+Mathf.Round (gmins);
			}
			if (Mathf.Round (gsecs) >= 0 && Mathf.Round (gsecs) < 10) {
				tempTime= tempTime+ ":0" + Mathf.Round (gsecs);
			} else {
				tempTime=tempTime+ ":" + Mathf.Round (gsecs);
			}

			UpdateAllText (g.GunName,tempTime);
		}
		UpdateGrenadeText (GunStoreController.Instance.GetGrenadeCount());
	}
	public void UpdateAllText(string GunName,string time){
		// Only these four names have a text field; any other gun name in the list is ignored, and
		// grenades are shown separately.
		switch (GunName) {
		case "Shotgun":
			UpdateShoGunText (time);
		break;
		case "M4":
			UpdateM4Text (time);
		break;
	    case "MP5":
			UpdateMP5Text (time);
		break;
		case "AK47":
			UpdateAK47Text (time);
		break;

		}
	}
	public void AddGunTime(string GunOrGrenade){
		SelectedItemName = GunOrGrenade;
		if (ref_ButtonClickActions != null) {
			ref_ButtonClickActions.click ();
		}
		if (GunOrGrenade.Equals ("Grenade")) {
			// A purchase needs the price to be at most the saved cash, so paying an equal amount
			// leaves exactly zero.
			if (GunStoreController.Instance.CashToBuyGrenade <= PlayerPrefs.GetInt ("total_cash")) {
				PlayerPrefs.SetInt ("total_cash", PlayerPrefs.GetInt ("total_cash") - GunStoreController.Instance.CashToBuyGrenade);
				int grenCount = GunStoreController.Instance.GetGrenadeCount ();
				// The new stored count is the bundle size GrenadeCount added to the count already
				// held.
				PlayerPrefs.SetInt ("GrenadeCount", GunStoreController.Instance.GrenadeCount+ grenCount);
				UpdateCashText ();
				UpdateAllText();
				GrenadePurchasePopUp ();
			}else{
				OpenNotEnoughMoney ();
			}
		} else {
			foreach (GunStoreController.GunStats g in GunStoreController.Instance.AllGunsStat) {
				// Only the entry whose name matches is charged; if no entry matches, the call does
				// nothing beyond the click call.
				if (g.GunName.Equals (GunOrGrenade)) {
					int cashToBuy = g.CashToBuyTime;
					if (cashToBuy <= PlayerPrefs.GetInt ("total_cash")) {
						PlayerPrefs.SetInt ("total_cash", PlayerPrefs.GetInt ("total_cash") - cashToBuy);
						float gunTime = PlayerPrefs.GetFloat (g.GunName + "_Time");
						// Bought time is added to the seconds already stored under the gun's name
						// plus "_Time", so repeated purchases stack.
						PlayerPrefs.SetFloat (g.GunName + "_Time", gunTime + g.TotalBuyTime);
						UpdateAllText ();
						UpdateCashText ();
						OpenPurchaseTime ();
					}else{
						OpenNotEnoughMoney ();
					}
				} 
			}
		}	

	}
	public void PlayButtonPressed(){
		bool HasWeapon = false;
		foreach (GunStoreController.GunStats g in GunStoreController.Instance.AllGunsStat) {
			float time = GunStoreController.Instance.GetGunTime(g.GunName);
			// Any gun with more than one second left is enough to start the game; otherwise the
			// empty-inventory message is shown.
			if (time>1) {
				HasWeapon = true;
				print ("HasWeapon =true");
			} 
		}
		if (HasWeapon) {
			ref_ButtonClickActions.PlaGame ();
		} else {
			BuyWeapon ();
			print ("HasWeapon =false");
		}
	}
	public void OpenSkinPanel(){
		if (ref_ButtonClickActions != null) {
			ref_ButtonClickActions.click ();
		}
		this.gameObject.SetActive (false);
		SkinPanel.SetActive (true);
	}
	public void DisableStore(){
		if (ref_ButtonClickActions != null) {
			ref_ButtonClickActions.click ();
		}
		this.gameObject.SetActive(false);
	}

	public void UpdateCashText(){
		// Looks up GameController when needed, and leaves the label untouched if none exists yet.
		if (ref_GameController==null) {
			ref_GameController=FindObjectOfType <GameController>();
			if (ref_GameController != null) { 
				ref_GameController.cashTxt.text= PlayerPrefs.GetInt("total_cash").ToString();
			}
		} else {
			ref_GameController.cashTxt.text= PlayerPrefs.GetInt("total_cash").ToString();
		}
	}
	public void UpdateShoGunText(string time){
		ShotGunText.text = "REMAINING " + time;
	}
	public void UpdateMP5Text(string time){
		MP5Text.text ="REMAINING "+ time;	
	}
	public void UpdateM4Text(string time){
		M4Text.text = "REMAINING " + time;
	}
	public void UpdateAK47Text(string time){
		AK47Text.text = "REMAINING " + time;
	}
	public void UpdateGrenadeText(int count){
		GrenadeText.text ="Total grenade " +count;	
	}
	public void DisableThis(){
		if (ref_ButtonClickActions != null) {
			ref_ButtonClickActions.click ();
		}
		DisableAll ();
	}
	void DisableAll(){
		// Hides all four popups so that the one opened next is the only one visible.
		VideoNotAvaible.SetActive (false);
		NotEnoughMoney.SetActive (false);
		PurchaseTimeUp.SetActive (false);
		EarnedCash.SetActive (false);
	}
	public void RewardVideoClicked(){
		if (ref_ButtonClickActions != null) {
			ref_ButtonClickActions.click ();
		}
		// Unity Ads is tried first and ChartBoost second, each asked for 500 under the
		// "Cash_GunStore" tag.
		if (IntegrationManager.Instance.hasUnityAds_RewardedVideo ()) {
			IntegrationManager.Instance.ShowUnityAds_RewardedVideo ("Cash_GunStore",500);
		} else if (IntegrationManager.Instance.hasChartBoostAds_RewardedVideo ()) {
			IntegrationManager.Instance.ShowChartBoost_RewardedVideo ("Cash_GunStore",500);
		} else {
			OpenVideoNotAvaible ();
		}
	}
	public void OpenVideoNotAvaible(){
		DisableAll ();
		VideoNotAvaible.SetActive (true);
	}
	public void OpenNotEnoughMoney(){
		DisableAll ();
		NotEnoughMoney.SetActive (true);
	}
	public void OpenPurchaseTime(){
		DisableAll ();
		ItemName.text = "WEAPON PLAY TIME ADDED ON " + SelectedItemName;
		PurchaseTimeUp.SetActive (true);
	}
	public void GrenadePurchasePopUp(){
		DisableAll ();
		ItemName.text = "2 Grenade have been added into your inventory!";
		PurchaseTimeUp.SetActive (true);
	}
	public void OpenPurchasePopUp(string GuName,string msg){
		DisableAll ();
		ItemName.text = msg + " Purchases on " + GuName;
		PurchaseTimeUp.SetActive (true);
	}
	public void BuyWeapon(){
		// Reuses the PurchaseTimeUp panel with its own message.
		ItemName.text = "Inventory should not be Empty!";
		PurchaseTimeUp.SetActive (true);
	}
	public void SkinTexturePopUp(string GunName,string msg){
		DisableAll ();
		ItemName.text = msg +GunName + " Successful";
		PurchaseTimeUp.SetActive (true);
	}

	public void OpenEarnedCash(){
		DisableAll ();
		// Credits a flat 500 to the saved cash and refreshes the label before the popup is shown.
		int cash = PlayerPrefs.GetInt ("total_cash");
		PlayerPrefs.SetInt ("total_cash",cash+500);
		UpdateCashText ();
		EarnedCash.SetActive (true);
	}
}
