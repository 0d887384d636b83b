using UnityEngine;

/// <summary>
/// Has no behaviour; the money text is set by Wallet.SetText.
/// </summary>
public class MoneyDisplayHud : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
