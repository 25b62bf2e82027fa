/*
 * Serializable settings holding a connector's type name, node name and a type-safety flag.
 */
using UnityEngine;

[System.Serializable]
public class ConnectionSettings
{
    public string nodeType = "none";
    public string nodeName = "none";

    // More info
    public bool isTypeSafe = true;
}
