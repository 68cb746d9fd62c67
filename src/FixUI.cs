/*
 * On screens at least twice as wide as tall, shrinks seven UI panels and buttons by 1.5 − 0.3 ×
 * ratio. A ratio of 2.0 gives 0.9, and 2.5 gives 0.75. Narrower screens keep their scale.
 */
using UnityEngine;

public class FixUI : MonoBehaviour {

	float scale;
	public Transform FreePanel;
	public Transform Endgame;
	public Transform Shop;
	public Transform minigame;
	public Transform btnPlayHero;
	public Transform btnPlayEndgame;
	public Transform GroupItems;
	public Transform leaderboard;
	void Awake () {
		float ratio = (float)Screen.width / Screen.height;
		scale = 1.5f - ratio * 0.3f;
		if (ratio >= 2) {
			FreePanel.localScale = new Vector3 (scale, scale, 1f);
			Endgame.localScale = new Vector3 (scale, scale, 1f);
			Shop.localScale = new Vector3 (scale, scale, 1f);
			minigame.localScale = new Vector3 (scale, scale, 1f);
			btnPlayHero.localScale = new Vector3 (scale, scale, 1f);
			btnPlayEndgame.localScale = new Vector3 (scale, scale, 1f);
			leaderboard.localScale = new Vector3 (scale, scale, 1f);
		}
	}
}
