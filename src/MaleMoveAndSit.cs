/*
 * Walks this character toward the object named Target every frame until it collides with an object
 * tagged Bus, then stops, sets the animator flags and snaps onto Target's SitPosition child.
 */
using UnityEngine;

public class MaleMoveAndSit : MonoBehaviour {

	private Transform target;
	private bool ReachAtTaxi = false;
	/// <summary>
	/// Units per second; at 50 fps a frame moves 2 × 0.02 = 0.04 units, and MoveTowards never goes
	/// past the target.
	/// </summary>
	private float speed = 2f;
	// Use this for initialization
	void Start () 
	{
		target = GameObject.Find("Target").transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (ReachAtTaxi==false)
		{
			transform.LookAt (target);
			float step = speed * Time.deltaTime;
			transform.position = Vector3.MoveTowards (transform.position, target.position, step);
		}
	}
	void OnCollisionEnter(Collision Other)
	{
		if(Other.gameObject.CompareTag("Bus"))
		{
			ReachAtTaxi = true;
			GetComponent<Animator> ().SetBool ("ReachAtTaxi", true);
			GetComponent<Animator> ().SetBool ("TaxiReached", false);
			// The pose comes from the SitPosition child of Target, not from the bus that was hit.
			transform.position = target.transform.FindChild ("SitPosition").position;
			transform.rotation = target.transform.FindChild ("SitPosition").rotation;

		}
	}
}
