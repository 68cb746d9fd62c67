/*
 * Drives a Spine character's skill and power animations, switching the hand objects on for each
 * move and playing per-move sounds from the children of its second child. Skills 0 and 4 first
 * play a lead-in animation, then a coroutine shows the genki object and switches to the main
 * animation after two seconds. The character returns to a looping Idle only when the skeleton
 * fires a to_idle or to_idle_p event, and to_idle_p also reapplies the current skin and sets the
 * game state back to Playing. Start must run before any skill call, since it caches the animation
 * state the calls use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class char_anim : MonoBehaviour
{
    public GameObject Hand_R, Hand_L, genki, effectPower;

    [SpineAnimation]
    public string Idle, skill_0_tu, skill_0, skill_1, skill_2, skill_3, skill_4, skill_4_tu, Lose, upPower;

    SkeletonAnimation anim;
    Spine.AnimationState state;

    void Start()
    {
        anim = GetComponent<SkeletonAnimation>();
        state = anim.state;
        // Every Spine event on this skeleton goes through evenSkeleton, which is how each one-shot
        // animation gets back to Idle.
        state.Event += evenSkeleton;
    }

    private void startKi()
    {
        Hand_R.SetActive(true);
        Hand_L.SetActive(true);
    }

    private void endKi()
    {
        Hand_R.SetActive(false);
        Hand_L.SetActive(false);
    }

    public void skill0()
    {
        startKi();
        // Track 0 is used for every animation here, so each call replaces whatever was playing.
        state.SetAnimation(0, skill_0_tu, false);
        StartCoroutine(endskill0());
    }

    public void skill1()
    {
        startKi();
        // Sound plays only when soundOn equals 0; any other value mutes it.
        if (soundbase.current.soundOn == 0)
        {
            // Sounds are picked by child index: 0 for skill 0, 1 for skill 2, 2 for skill 1, 3 for
            // Power, 4 for skill 3 and 5 for skill 4.
            transform.GetChild(1).GetChild(2).GetComponent<AudioSource>().Play();
        }
        state.SetAnimation(0, skill_1, false);
    }

    public void skill2()
    {
        startKi();
        if (soundbase.current.soundOn == 0)
        {
            transform.GetChild(1).GetChild(1).GetComponent<AudioSource>().Play();
        }
        state.SetAnimation(0, skill_2, false);
    }

    public void skill3()
    {
        startKi();
        if (soundbase.current.soundOn == 0)
        {
            transform.GetChild(1).GetChild(4).GetComponent<AudioSource>().Play();
        }
        state.SetAnimation(0, skill_3, false);
    }

    public void skill4()
    {
        startKi();
        state.SetAnimation(0, skill_4_tu, false);
        StartCoroutine(endskill4());
    }

    IEnumerator endskill0()
    {
        if (soundbase.current.soundOn == 0)
        {
            transform.GetChild(1).GetChild(0).GetComponent<AudioSource>().Play();
        }
        genki.SetActive(true);
        // The lead-in runs for two seconds before the main skill animation replaces it, and genki
        // is hidden 0.7 seconds after that, so 2.7 seconds in all.
        yield return new WaitForSeconds(2f);
        state.SetAnimation(0, skill_0, false);
        yield return new WaitForSeconds(0.7f);
        genki.SetActive(false);
    }

    IEnumerator endskill4()
    {
        if (soundbase.current.soundOn == 0)
        {
            transform.GetChild(1).GetChild(5).GetComponent<AudioSource>().Play();
        }
        genki.SetActive(true);
        yield return new WaitForSeconds(2f);
        // The state is set to Kamehameha just as the main animation starts, and it changes back to
        // Playing only on a to_idle_p event.
        game_controller.current.GameStatus = GameState.Kamehameha;
        state.SetAnimation(0, skill_4, false);
        yield return new WaitForSeconds(0.7f);
        genki.SetActive(false);
    }

    private void evenSkeleton(TrackEntry entry, Spine.Event e)
    {
        if (e.Data.Name == "to_idle")
        {
            state.SetAnimation(0, Idle, true);
            endKi();
        }

        if (e.Data.Name == "to_idle_p")
        {
            state.SetAnimation(0, Idle, true);
            // The skin name is the text form of cur_skin, so it has to match a skin defined in the
            // skeleton.
            anim.Skeleton.SetSkin(game_controller.current.cur_skin.ToString());
            game_controller.current.GameStatus = GameState.Playing;
            endKi();
        }
    }

    public void Power()
    {
        StartCoroutine(effect_power());
        if (soundbase.current.soundOn == 0)
        {
            transform.GetChild(1).GetChild(3).GetComponent<AudioSource>().Play();
        }
        startKi();
        state.SetAnimation(0, upPower, false);
    }

    IEnumerator effect_power()
    {
        // Switching the effect off and back on a frame later re-enables it even if a previous
        // Power call left it active.
        effectPower.SetActive(false);
        yield return new WaitForEndOfFrame();
        effectPower.SetActive(true);
        yield return new WaitForSeconds(2f);
        effectPower.SetActive(false);
    }

    public void DestroyObj()
    {
        // Stopping coroutines first keeps a pending timer from toggling objects after this call.
        StopAllCoroutines();
        effectPower.SetActive(false);
        Destroy(gameObject);
    }
}
