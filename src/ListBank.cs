/*
 * Drives a character-selection panel. It plays background tweens when shown and rewinds them when
 * hidden. It plays Next or Prev panel tweens, ignoring further taps until complete clears the busy
 * flag.
 */
using UnityEngine;
using DG.Tweening;

public class ListBank : MonoBehaviour {
	public static ListBank Instance;
	/// <summary>
	/// This is set by nextChar or prevChar and reset only by complete.
	/// </summary>
	bool unactive;
	public DOTweenAnimation bg1;
	public DOTweenAnimation bg2	, bg3 	, Char_panel;
	void Awake () { Instance = this; }
	// Use this for initialization
	void Start () {
		bg1.DOPlay();
		bg2.DOPlay();
		bg3.DOPlay();
	}
    void OnEnable(){
        GetComponent<DOTweenAnimation>().DOPlay();
		bg1.DOPlay();
		bg2.DOPlay();
		bg3.DOPlay();
    }
	void OnDisable(){
		bg1.DORewind();
		bg2.DORewind();
		bg3.DORewind();
		GetComponent<DOTweenAnimation>().DORewind();
	}
	public int getListLength (){
		// The list length is the number of skins held by the game controller.
		return game_controller.current.Skin.Length;
	}
	public void nextChar (){
		if(!unactive){
			unactive = true;
			// During the menu tutorial, a Next step also sets the list controller's tut flag, and
			// Prev does not.
			Char_panel.DOPlayById("Next");
			if(game_controller.current.Tut_menu){ListPositionCtrl.Instance.tut = true;}
		}
	}
	public void prevChar (){
		if(!unactive){
			unactive = true;
			Char_panel.DOPlayById("Prev");
		}
	}
	public void complete (){
		unactive = false;
	}
}
