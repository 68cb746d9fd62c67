/*
 * Hides this object and shows either the full or the normal view, chosen by the game controller's
 * fullactive flag.
 */
using UnityEngine;

public class changmap : MonoBehaviour
{
    public GameObject nomal, full;
    public void switch_page()
    {
        if (game_controller.current.fullactive)
        {
            full.SetActive(true);
        } else
        {
            nomal.SetActive(true);
        }
        gameObject.SetActive(false);
    }
}
