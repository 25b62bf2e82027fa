/*
 * Declares a node with a Bool Apply input, an Object input and an Object output, and creates an
 * EnableCollisionsNode as its script node.
 */
using System;
using UnityEngine;
using Script;
public class EnableCollisionsImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new EnableCollisionsNode();

        string[] inputNames = new string[] { "Apply", "Object" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Object };
        ConnectorTypes outputConnector = ConnectorTypes.Object;

        Init(inputNames, inputConnectors, outputConnector);
    }
}
