using UnityEngine;

public class coins_numb : MonoBehaviour {
    // Use this for initialization
    void Start () {
       
    }
   
    /// <summary>
    /// Which value is shown depends on this object's name; "bank" reformats its own existing text,
    /// with the dots of the last pass taken out first.
    /// </summary>
    void FixedUpdate () {
        if (name == "coins")
        {
            GetComponent<TMPro.TextMeshProUGUI>().text = convertnumber(game_controller.current.coins_text.ToString());
        }

        if (name == "bank")
        {
            GetComponent<TMPro.TextMeshProUGUI>().text = convertnumber(GetComponent<TMPro.TextMeshProUGUI>().text.Replace(".", string.Empty));
        }

        if (name == "bean")
        {
            GetComponent<TMPro.TextMeshProUGUI>().text = convertnumber(game_controller.current.bean.ToString());
        }

    }

    //231.545.484.125
    string convertnumber(string numb)
    {
        string output = numb;
        // Strings of three or fewer characters come back unchanged.
        for (int i = numb.Length - 3; i > 0; i = i - 3)
        {
            output = output.Insert(i, ".");          
        }

        return output;
    }
}
