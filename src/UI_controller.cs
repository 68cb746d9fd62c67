/*
 * Shows fade, then after 0.5 s of scaled time activates the requested page and deactivates this
 * controller's own GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_controller : MonoBehaviour {
	public GameObject fade;

	public void switch_page(GameObject obj_show)
	{
		fade.SetActive(true);	
		StartCoroutine (faded (obj_show));
	}
		IEnumerator faded(GameObject obj_show)
		{
			yield return new WaitForSeconds(0.5f);
			obj_show.SetActive(true);
		this.gameObject.SetActive(false);


		}
}
