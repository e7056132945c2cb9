/*
 * Bounces this object away from any collider named "Cube" with a horizontal impulse of 20,
 * pointing from the contact point toward the object.
 */
using UnityEngine;

public class PlayerCollision : MonoBehaviour
{
    private void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.name == "Cube")
        {
            Debug.Log(" collision99 =="+ collision.contacts[0].point  + "     "+ transform.position);
            Vector3 Direction = transform.position - collision.contacts[0].point;
            Direction.y = 0;
            float num = 20f;
            transform.GetComponent<Rigidbody>().AddForce(Direction.normalized * num, ForceMode.Impulse);
        }
    }
}
