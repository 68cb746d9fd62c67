using UnityEngine;

/// <summary>
/// Hides its own GameObject when its public disable method is called.
/// </summary>
public class popup : MonoBehaviour {
	
	public void disable() 
    {
        gameObject.SetActive(false);
	}
}
