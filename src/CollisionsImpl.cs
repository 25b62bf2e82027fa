/*
 * Outputs, as a Number, the Count stored in the input object's OnCollisionInfo component,
 * converted to float. A null input, or an object without the component, yields 0, the same output
 * as a count of zero.
 */
using System;
using UnityEngine;
using Script;

public class CollisionsImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new CollisionsNode();

        string[] inputNames = new string[] { "Object" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Object };
        ConnectorTypes outputConnector = ConnectorTypes.Number;
        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class CollisionsNode : Node
{
    public CollisionsNode()
    {
        name = "collisions";
    }

    protected override object Impl()
    {
        Transform tr = GetArg<Transform>(0);
        if (tr != null && tr.GetComponent<OnCollisionInfo>() != null)
        {
            result = (float)tr.GetComponent<OnCollisionInfo>().Count;
        }
        else
        {
            result = 0f;
        }

        return 0;
    }
}
