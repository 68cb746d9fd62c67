using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class MenuItems
{
#if UNITY_EDITOR
    [MenuItem("IxvoNor/Reset All Playerprefs", false, 9)]
#endif
    static void NewMenuOption()
    {
        PlayerPrefs.DeleteAll();
    }
}
