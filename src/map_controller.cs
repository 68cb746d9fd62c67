/*
 * Scrolls a level map when enabled, unless game_controller.current.fullactive is set, choosing a
 * coroutine by game state. On a win or at start it slides one 430-unit step from the old level. On
 * a loss it slides back, or with boost on skips the slide. Each slide eases the scroll object's
 * local position along an AnimationCurve, then shows Panel_2 or, from level 85, the end buttons.
 * Repeated losses past level 2 show popup_remove instead, and closePopupremove clears that count
 * before showing Panel_2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class map_controller : MonoBehaviour
{
    public Image Char;
    public GameObject scroll;
    public GameObject GroupBtn;
    public GameObject Panel_1, Panel_2;
    public GameObject popup_remove;
    /// <summary>
    /// Counts calls of movemap_fail; only closePopupremove sets it back to zero.
    /// </summary>
    private int Lose_count;

    private void OnEnable()
    {
        if(!game_controller.current.fullactive)
        {
            setpos();
        }
    }
    void setpos()
    {
        if (game_controller.current.GameStatus == GameState.Lose)
        {
            if(CC_DevControl.Current.boost_game==false)
            StartCoroutine(movemap_fail());
            else
                StartCoroutine(movemap_boost());

        }
        if (game_controller.current.GameStatus == GameState.Win || game_controller.current.GameStatus == GameState.Start)
        {
            StartCoroutine(movemap_win());
        }
    }

    IEnumerator movemap_win()
    {
        // Places the map at old_level before the slide: level 1 sits at y = -160, level 3 at -160
        // - 2*430 = -1020, and the slide then moves 430 further down.
        scroll.transform.localPosition = new Vector3(0, 0 - 160 - (game_controller.current.old_level - 1) * 430, 0);

        yield return new WaitForSeconds(1f);
        soundbase.current.opengate();
        Vector3 startPoint = scroll.transform.localPosition;
        Vector3 endPoint = startPoint + new Vector3(0, -430, 0);

        // Both curves reach endPoint at time 0.5 and hold it after, so with speed 0.35 the slide
        // takes about 1.43 s, and the loop stops once the evaluated position equals endPoint
        // exactly.
        var curveX = new AnimationCurve(new Keyframe(0, startPoint.x), new Keyframe(0.5f, endPoint.x));

        var curveY = new AnimationCurve(new Keyframe(0, startPoint.y), new Keyframe(0.5f, endPoint.y));
        float startTime = Time.time;
        float speed = 0.35f;
        float distCovered = 0f;
        while (distCovered < 1)
        {
            distCovered = (Time.time - startTime) * speed;
            scroll.transform.localPosition = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0);
            if (Vector3.Distance(scroll.transform.localPosition, endPoint) == 0)
            {
                if(game_controller.current.current_level>=85)
                {
                    Invoke("showbtnend", 0.5f);
                }    
                else
                    Invoke("showpanel_2", 0.7f);
                break;
            }
                
            yield return new WaitForEndOfFrame();
        }
        
        
    }

    public void moveRewindP()
    {
        StartCoroutine(moveRewind());
    }
    IEnumerator moveRewind()
    {
        soundbase.current.opengate();
        // Moves two 430-unit steps down from wherever the map currently sits, with no wait before
        // the sound, then ends the same way as movemap_win.
        Vector3 endPoint = scroll.transform.localPosition + new Vector3(0, -430 * 2, 0);

        var curveX = new AnimationCurve(new Keyframe(0, scroll.transform.localPosition.x), new Keyframe(0.5f, endPoint.x));

        var curveY = new AnimationCurve(new Keyframe(0, scroll.transform.localPosition.y), new Keyframe(0.5f, endPoint.y));
        float startTime = Time.time;
        float speed = 0.35f;
        float distCovered = 0f;
        while (distCovered < 1)
        {    
            distCovered = (Time.time - startTime) * speed;
            scroll.transform.localPosition = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0);
            if (Vector3.Distance(scroll.transform.localPosition, endPoint) == 0)
            {
                if (game_controller.current.current_level >= 85)
                {
                    Invoke("showbtnend", 0.5f);
                }
                else
                    Invoke("showpanel_2", 0.7f);
                break;
            }
                

            yield return new WaitForEndOfFrame();
        }


    }
    public void resetMap()
    {
        StartCoroutine(delayreset());
    }
    IEnumerator delayreset()
    {
        yield return new WaitForSeconds(0.38f);
        Panel_2.SetActive(false);
        Panel_1.SetActive(true);
        GroupBtn.SetActive(false);
    }
    IEnumerator movemap_fail()
    {
        Lose_count++;
        Vector3 endPoint = Vector3.zero;
        // Start and target depend on old_level: at 1 or below the map starts at y = 270 and moves
        // 430 down; at 2 it goes from -590 up to -160; above 2 it moves 860 up, e.g. level 4 goes
        // from -1450 to -590.
        if (game_controller.current.old_level <= 1)
        {
            scroll.transform.localPosition = new Vector3(0, 0 + 270, 0);
            endPoint = scroll.transform.localPosition + new Vector3(0, -430, 0);
        }
        else if (game_controller.current.old_level == 2)
        {
            scroll.transform.localPosition = new Vector3(0, 0 - 160 - (game_controller.current.old_level - 1) * 430, 0);
            endPoint = scroll.transform.localPosition + new Vector3(0, 430, 0);

        }
        else if (game_controller.current.old_level > 2)
        {
            scroll.transform.localPosition = new Vector3(0, 0 - 160 - (game_controller.current.old_level - 1) * 430, 0);
            endPoint = scroll.transform.localPosition + new Vector3(0, 430 * 2, 0);

        }




        yield return new WaitForSeconds(1f);
        soundbase.current.opengate();
       
       

        var curveX = new AnimationCurve(new Keyframe(0, scroll.transform.localPosition.x), new Keyframe(0.5f, endPoint.x));

        var curveY = new AnimationCurve(new Keyframe(0, scroll.transform.localPosition.y), new Keyframe(0.5f, endPoint.y));
        float startTime = Time.time;
        float speed = 0.35f;
        float distCovered = 0f;
        while (distCovered < 1)
        {
            distCovered = (Time.time - startTime) * speed;
            scroll.transform.localPosition = new Vector3(curveX.Evaluate(distCovered), curveY.Evaluate(distCovered), 0);
            if (Vector3.Distance(scroll.transform.localPosition, endPoint) == 0)
            {
                // From the third loss on, when past level 2, the popup replaces Panel_2;
                // closePopupremove then shows Panel_2 and clears the count.
                if(Lose_count>2 && game_controller.current.old_level>2)
                {
                    popup_remove.SetActive(true);
                }    
                else
                Invoke("showpanel_2", 0.7f);
                break;
            }

               
            yield return new WaitForEndOfFrame();
        }
    }
    public void closePopupremove()
    {
        Lose_count = 0;
        Invoke("showpanel_2", 0.7f);
    }
    IEnumerator movemap_boost()
    {
        
        // With boost on the map is not moved, and Panel_2 shows about 1.7 s after enabling.
        yield return new WaitForSeconds(1f);
        Invoke("showpanel_2", 0.7f);


    }
    void showpanel_2()
    {
        Panel_2.SetActive(true);
        Panel_1.SetActive(false);
    }
    void showbtnend()
    {
        GroupBtn.SetActive(true);
        // On the end screen child 2 of GroupBtn is hidden; showbtn shows the same group with child
        // 2 visible.
        GroupBtn.transform.GetChild(2).gameObject.SetActive(false);
    }
    void showbtn()
    {
        GroupBtn.SetActive(true);
        GroupBtn.transform.GetChild(2).gameObject.SetActive(true);
    }
    
}
