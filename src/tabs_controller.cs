using UnityEngine;

/// <summary>
/// Shows one panel of a tab group at a time and switches each tab button between its selected and
/// unselected child. Enabling the object resets the group to tab 0.
/// </summary>
public class tabs_controller : MonoBehaviour {
    public GameObject btn_group;
    public GameObject PanelGroup;


    void OnEnable()
    {
        changTab(0);
    }

    public void changTab(int id)
    {
        // The loop runs over btn_group's children, so PanelGroup needs at least as many; an id
        // outside the range hides every panel and marks every button unselected.
        for (int i = 0; i < btn_group.transform.childCount; i++)
        {
            if (i == id)
            {
                PanelGroup.transform.GetChild(i).gameObject.SetActive(true);
                // Child 0 of a button is its selected look and child 1 its unselected look.
                btn_group.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
                btn_group.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                PanelGroup.transform.GetChild(i).gameObject.SetActive(false);
                btn_group.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
                btn_group.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
            } 
        }
    }
}
