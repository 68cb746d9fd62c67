/*
 * Exposes a static current instance, set in Awake, that shows the Ingame panel for id 0 or Outgame
 * for id 1 and records progress in PlayerPrefs under tutorial.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {
    public static Tutorial current;
    public GameObject Ingame;
    public GameObject Outgame;
     void Awake()
    {
        current = this;
    }
    public void opentTutorial(int id)
    {
        if (id==0)
        {
            Ingame.SetActive(true);
        }
        if (id ==1)
        {
            Outgame.SetActive(true);
        }
    }
    public void closeTutorial()
    {
        // Undoes the timeScale 0 set when PlayerController opened the Ingame panel; stage 1 then
        // hands over to Tut_menu.
        Time.timeScale = 1;
        PlayerPrefs.SetInt("tutorial", 1);
        game_controller.current.Tut_in = false;
        game_controller.current.Tut_menu = true;

    }
    public void closeTutorial2()
    {
        PlayerPrefs.SetInt("tutorial", 2);
        game_controller.current.Tut_menu = false;
    }
}
