/*
 * On each enable, hides btn_restore, hides RemoveAdsF and RemoveAdsW when remove_adF is set or
 * only RemoveAdsW when remove_ad is, and hides both X2 buttons when PlayerPrefs X2F is 1.
 */
using UnityEngine;

public class Shop:MonoBehaviour {

	public GameObject btn_restore;

	public GameObject RemoveAdsW;
	public GameObject RemoveAdsF;
	public GameObject X2Coin;
	public GameObject X2CoinB;
	void Start () 
	{
	}
	void Update () {

	}
	void OnEnable()
	{
		btn_restore.SetActive (false);
		if (CC_DevControl.Current.remove_adF)
		{
			RemoveAdsF.SetActive ( false );
			RemoveAdsW.SetActive (false);

		}
		else if (CC_DevControl.Current.remove_ad) {
			Debug.Log ("remove ad");
			RemoveAdsW.SetActive (false);
		}
        if (PlayerPrefs.GetInt("X2F") == 1)
        {
            X2Coin.SetActive(false);
            X2CoinB.SetActive(false);
 
        }
    }

}
