/*
 * Each physics step this sprite is sized and faded by its depth and turned to face target. When a
 * trigger collider enters, it shows its effect, loads this character's skins into
 * game_controller.current and passes them to ListPositionCtrl.Instance; on exit it pauses the
 * effect and calls changeSkin(0).
 */
using UnityEngine;
using DG.Tweening;

public class lookattest : MonoBehaviour
{

    public Transform target;
    public SpriteRenderer avt;
    public GameObject Effect;
    float scale;
    float alpha;
    public int char_ID;

    void FixedUpdate()
    {
        // At z = 0 scale is 1.5 and alpha 1; at z = 13 scale is 0.5 and alpha, being scale minus
        // 0.5 held between 0.6 and 1, is 0.6.
        scale = (13 - transform.position.z) / 13 + 0.5f;
        alpha = Mathf.Clamp(scale - 0.5f, 0.6f, 1);
        transform.LookAt(target);

        transform.localScale = new Vector3(scale, scale, scale);
        GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, alpha);
        avt.color = new Vector4(1, 1, 1, alpha);


    }

    void OnTriggerEnter(Collider other)
    {
        Effect.SetActive(true);
        avt.GetComponent<DOTweenAnimation>().DOPlay();

        game_controller.current.loadskin1(char_ID);
        game_controller.current.Skin = Resources.LoadAll<Sprite>("skin_" + game_controller.current.char_id);
        game_controller.current.num_active_skin = PlayerPrefs.GetInt("char_skin_" + game_controller.current.char_id);
        // Characters with an ID of 4 or more get the comming_soon sprites instead of the loaded
        // skins.
        if (char_ID >= 4)
        {
            Debug.Log("Comming Soon");
            ListPositionCtrl.Instance.skin = game_controller.current.comming_soon;
        }
        else
        {
            ListPositionCtrl.Instance.skin = game_controller.current.Skin;
        }
        ListPositionCtrl.Instance.numbActiveSkin = game_controller.current.num_active_skin;
        ListPositionCtrl.Instance.Char_Id = char_ID;
        ListPositionCtrl.Instance.resetAllBox();
    }


    private void OnTriggerExit(Collider other)
    {
        Effect.SetActive(false);
        avt.GetComponent<DOTweenAnimation>().DOPause();
        ListPositionCtrl.Instance.changeSkin(0);
    }
}
