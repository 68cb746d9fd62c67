/*
 * Marks a one-time free coins reward as claimed by swapping the third and fourth children of the
 * row at the id's child index, using the PlayerPrefs key "free" plus the id.
 */
using UnityEngine;
using UnityEngine.UI;

public class freescripts : MonoBehaviour
{
    public GameObject pop;
    void Start()
    {
        load();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void load()
    {
        // Only free1 is checked, so on start only row 1's claimed state is restored.
        if (PlayerPrefs.GetInt("free1") != 0)
        {
            transform.GetChild(1).GetChild(2).gameObject.SetActive(false);
            transform.GetChild(1).GetChild(3).gameObject.SetActive(true);
        }
    }

    public void click(int id)
    {
        // The swap and popup happen only for id 1 while its key is still 0, but freecoins is
        // called for every id.
        if (PlayerPrefs.GetInt("free" + id) == 0 && id == 1)
        {
            transform.GetChild(id).GetChild(2).gameObject.SetActive(false);
            transform.GetChild(id).GetChild(3).gameObject.SetActive(true);
            pop.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "You got 500 coins\nThanks!";
            pop.SetActive(true);
        }

        game_controller.current.freecoins(id);
    }
}
