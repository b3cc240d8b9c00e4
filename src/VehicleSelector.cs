using UnityEngine;

/// <summary>
/// Holds no behaviour. Bus switching is done in MainMenu.
/// </summary>
public class VehicleSelector : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
