/*
 * Singleton that collects the world positions of its own children as waypoints. Awake sets the
 * instance and Start fills list_vec, which MoveEnemy samples for targets.
 */
using System.Collections.Generic;
using UnityEngine;


public class TestSize:MonoBehaviour
{
    static TestSize instance;
    public static TestSize GetInstance()
    {
        return instance;
    }
    public GameObject parent;
    
    public List<Vector3> list_vec;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        parent = this.gameObject;
        for (int i = 0; i< parent.transform.childCount;i++)
        {
            list_vec.Add(parent.transform.GetChild(i).position);
        }
        
       
    }
}
