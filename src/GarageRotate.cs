using UnityEngine;

public class GarageRotate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime keeps the turn at 80 degrees per second regardless of frame rate;
        // rotating about its own position spins it in place.
        transform.RotateAround(transform.position, Vector3.down, 80 * Time.deltaTime);
    }
}
