using UnityEngine;

/// <summary>
/// Inspector-editable list of entries, each holding a power and a price.
/// </summary>
[System.Serializable]
public struct data{
	public int power;
	public int price;
}

public class skin_data : MonoBehaviour {

	public data[] skindata;
}
