/*
 * Calls Recycle on its GameObject lifetime seconds after each enable, through a delayed Invoke.
 */
using UnityEngine;

public class exp_obj : MonoBehaviour {

    public float lifetime;

    private void OnEnable()
    {
        Invoke("autodestroy", lifetime);
    }

    private void autodestroy()
    {
        gameObject.Recycle();
    }

}
