/*
 * Component that centres itself on screen once built from XML, then plays t_noads and disposes
 * itself when it ends.
 */
using FairyGUI;
using UnityEngine;
using FairyGUI.Utils;


public class TipBoxUI : GComponent
{
    public override void ConstructFromXML(XML cxml)
    {
        base.ConstructFromXML(cxml);

        this.position = new Vector3((GRoot.inst.width - this.width) / 2, (GRoot.inst.height - this.height) / 2, -1000);

        GetTransition("t_noads").Play(() => { Dispose(); });
    }
}
