/*
 * Parses a level number from its GameObject name (')' removed, first six characters dropped),
 * shows it in label and passes it to LevelClick on Click.
 */
using UnityEngine;
using UnityEngine.UI;
public class Level : MonoBehaviour
{
    private int level;
    public Text label;
    void Start()
    {
        string _name = this.transform.name.Replace(")", string.Empty);
        _name = _name.Substring(6);
        level = int.Parse(_name);
        label.text = level.ToString();
    }
    public void Click()
    {
        game_controller.current.LevelClick(level);
    }
}
