/*
 * Debug helpers for FairyGUI and scene switching. Pressing K disposes the whole GRoot, OnOpen
 * loads the AR scene and disposes every root child, and OnBattle loads Battle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Test : MonoBehaviour {
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.K))
        {
            FairyGUI.GRoot.inst.Dispose();
        }
    }

    public void OnOpen()
    {
        SceneManager.LoadScene("AR");
        // Walks backwards so that children removed by Dispose do not shift the indices still to be
        // visited.
        for (int i = FairyGUI.GRoot.inst.numChildren - 1; i >= 0; i--)
        {
            FairyGUI.GRoot.inst.GetChildren()[i].Dispose();
        }
    }

    public void OnBattle()
    {
        SceneManager.LoadScene("Battle");
    }
}
