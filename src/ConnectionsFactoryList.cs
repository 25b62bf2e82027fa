using UnityEngine;


//the prefabs used by a node context to create connectors and nodes
[System.Serializable]
public class ConnectionsFactoryList
{
    public Transform input;  //input == dropper prefab
    public Transform output;  //output == dragger prefab
    /// <summary>
    /// A single function node is built from this prefab.
    /// </summary>
    public Transform guiNode;   //VERY IMPORTANT - THIS IS THE UNITY ASSET THAT MAKES UP A SINGLE FUNCTION OBJECT!!!! (COMPLETE WITH SCRIPT, ALL THAT FUN STUFF)
}
