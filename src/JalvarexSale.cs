/*
 * Starts a coroutine at Start that downloads an XML feed and, for every /moregames/sale entry with
 * a nonzero status whose link text contains this app's Application.identifier, passes that entry's
 * proportion to game_controller.current.OnEnableSale. An empty reply or the not-found text skips
 * parsing entirely.
 */
using System.Collections;
using System.Xml;
using UnityEngine;
public class JalvarexSale : MonoBehaviour
{
    private string IdGame;
    void Start()
    {
        StartCoroutine(LoadXML());
    }
   IEnumerator LoadXML()
    {
        IdGame = Application.identifier;

        WWW w = new WWW("http://games.example/more_game/files/gmod.xml");
        yield return w;
        if (w.text != "Page not found" && w.text!=string.Empty)
        {
            XmlDocument xmldoc = new XmlDocument();
            // A null resolver stops LoadXml from fetching external entities or DTDs named in the
            // downloaded text.
            xmldoc.XmlResolver = null;

            xmldoc.LoadXml(w.text);

            XmlNodeList Games = xmldoc.SelectNodes("/moregames/sale");

            if (Games != null)
            {

                foreach (XmlNode Game in Games)
                {
                    int status = int.Parse(Game["status"].InnerText);

                    if (status != 0)
                    {
                        if (Game["link"].InnerText.Contains(IdGame))
                        {
                            int proportion = int.Parse(Game["proportion"].InnerText);
                            game_controller.current.OnEnableSale(proportion);

                        }
                    }
                }
            }
            else
            {
                Debug.Log(" something else!");
            }
        }
        else
        {
            print("don't load!");
        }
    }
}
