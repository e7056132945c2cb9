/*
 * Steers this object toward the object tagged "Player", turning with Slerp and stepping forward
 * each frame. A collision sets isCollision, which stops the forward step while a 0.3 second tween
 * moves it 2 units back from the contact point; pursuit resumes after that.
 */
using UnityEngine;
using DG.Tweening;

public class Testlook : MonoBehaviour
{
    public Transform target;
    public int moveSpeed;
    public int rotateSpeed;

    private Transform mytransform;
    public bool isCollision;

    void Awake()
    {
        mytransform = this.transform; 
    }
    void Start()
    {
        GameObject getgame = GameObject.FindGameObjectWithTag("Player");
        target = getgame.transform;
    }

    void Update()
    {
        Debug.DrawLine(target.transform.position, transform.position, Color.yellow);
        var dir = target.position - mytransform.position;

        // rotateSpeed times deltaTime is the Slerp fraction: at rotateSpeed 5 and 60 fps it closes
        // about 8 percent of the angle each frame.
        mytransform.rotation = Quaternion.Slerp(mytransform.rotation, Quaternion.LookRotation(dir), rotateSpeed * Time.deltaTime);

        if (!isCollision)
        {
            mytransform.position += mytransform.forward * moveSpeed * Time.deltaTime;

        }

    }
    private void OnCollisionEnter(Collision other)
    {
        var dir1 = transform.position - other.contacts[0].point;
        isCollision = true;
        Vector3 newm = transform.position + dir1.normalized*2;
        Debug.Log("*******other***************"+ newm);
        transform.DOMove(newm, 0.3f).OnComplete(()=> {
            isCollision = false;
        });
    }
}
