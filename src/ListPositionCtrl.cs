using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The skin list of the shop. On each box, child 0 shows the skin, child 1 is the lock and child 2
/// marks the selected box.
/// </summary>
public class ListPositionCtrl : MonoBehaviour {
	public static ListPositionCtrl Instance;
	public Transform content;
	[HideInInspector]
	public int numbActiveSkin, Char_Id;
	[HideInInspector]
	public Sprite[] skin;
	[HideInInspector]
	public bool tut;
	void Awake () {
		Instance = this;
	}
	public void resetAllBox(){
		for(int i = 0; i < content.childCount; i++){
			Transform box = content.GetChild(i);
			if(i < ListBank.Instance.getListLength() && i < skin.Length){
				box.GetChild(0).GetComponent<Image>().sprite = skin[i];
				box.gameObject.SetActive(true);
			}else{
				box.gameObject.SetActive(false);
			}
		}
		updateActive();
		changeSkin(0);
	}
	// Tier 0 is always open; tiers above the bought count are locked.
	public void updateActive(){
		for(int i = 0; i < content.childCount; i++){
			content.GetChild(i).GetChild(1).gameObject.SetActive(i > numbActiveSkin);
		}
	}
	public void changeSkin(int id){
		for(int i = 0; i < content.childCount; i++){
			content.GetChild(i).GetChild(2).gameObject.SetActive(i == id);
		}
	}
}
