/*
 * Forwards purchases to UnityStoreKit and credits gems from a purchase or a watched ad. After
 * crediting, it refreshes the menu's gem count and shows a success popup.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour {

	public UIMainMenuController controller;
	// Use this for initialization

	void Start () {
		UnityStoreKit.OnPurchaseSuccess += OnItemPurchased;
	}

	public void Buy(string id){
		UnityStoreKit.Instance.Buy(id);
	}

	public void GetGemFromAds(){
		// The 40 gems are granted only inside the callback that is handed to ShowAds.
		GameManager.Instance.ShowAds(()=>{
			GameManager.Instance.gems += 40;
			controller.SetGemCount();
			UIPopUpController.Instance.ShowPopUp("SUCCESS", "YOU GOT 40 GEMS!", ButtonType.ONE, PopUpType.NORMAL, null, null, true);
		}, null);
	}


	void OnItemPurchased(Product product){
		GameManager.Instance.gems += product.productAmount;
		controller.SetGemCount();
		UIPopUpController.Instance.ShowPopUp("SUCCESS", "YOU GOT " + product.productName + "!", ButtonType.ONE, PopUpType.NORMAL, null, null, true);
	}
}
