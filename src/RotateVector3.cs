/*
 * Lets the linked object's Animator play its current state once, then disables it and spins this
 * transform 20 degrees per frame about its local X axis.
 */
using UnityEngine;

public class RotateVector3 : MonoBehaviour
{
    Vector3 vec;
    public GameObject animator;
    bool isRotate;
    float ani_time;
    void Start()
    {
        isRotate = false;
        vec = new Vector3(20,0,0);
        if (animator.GetComponent<Animator>())
        {
            ani_time = animator.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length;
        }
        // Without an Animator, ani_time stays 0: the call runs almost at once, finds no Animator
        // and leaves rotation off.
        Invoke("OnStopAnimator", ani_time * 1.1f);
       
    }
    void OnStopAnimator()
    {
        if (animator.GetComponent<Animator>())
        {
            animator.GetComponent<Animator>().enabled = false;
            isRotate = true;
        }
    }
    void Update()
    {
        if (isRotate)
        {
            transform.Rotate(vec, Space.Self);
        }
    }
}
