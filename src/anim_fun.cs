/*
 * Hooks on an animated object: stop the Animator or stop it and hide the object, forward sound
 * cues to soundbase.current, and turn the Animator back on in OnDisable so it runs when next
 * shown.
 */
using UnityEngine;

public class anim_fun : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnDisable()
	{
		transform.GetComponent<Animator>().enabled = true;
	}
    public void stopAnim()
    {
       transform.GetComponent<Animator>().enabled=false;
    }
    public void stopAnimanddis()
    {
        transform.GetComponent<Animator>().enabled = false;
        gameObject.SetActive(false);
    }
	public void vssound()
	{
		soundbase.current.SoundVS ();
	}
    public void EnemyWhoosh(int id)
    {
        // The whoosh plays only when slotEnemy[id] is not -1.
        if(game_controller.current.slotEnemy[id] !=-1)
        soundbase.current.EnemyWhoosh ();
    }
    public void CharWhoosh()
    {
        soundbase.current.CharWhoosh();
    }
   
}
