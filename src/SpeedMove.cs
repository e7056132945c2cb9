/*
 * Moves the object forward along its local Z axis at one unit per second.
 */
using UnityEngine;

public class SpeedMove : MonoBehaviour
{
    void Update()
    {
        transform.Translate(new Vector3(0,0,1* Time.deltaTime));
    }
}
