/*
 * Outputs the object recorded in the What value of the input object's OnCollisionInfo component. A
 * null input, or an object without OnCollisionInfo, yields null, so the graph receives no object
 * rather than an error.
 */
using System;
using UnityEngine;
using Script;

public class CollisionImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new CollisionNode();

        string[] inputNames = new string[] { "Object" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Object };
        ConnectorTypes outputConnector = ConnectorTypes.Object;
        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class CollisionNode : Node
{
    public CollisionNode()
    {
        name = "collision";
    }

    protected override object Impl()
    {
        Transform tr = GetArg<Transform>(0);
        if (tr != null && tr.GetComponent<OnCollisionInfo>() != null)
        {
            result = tr.GetComponent<OnCollisionInfo>().What;
        }
        else
        {
            result = null;
        }

        return 0;
    }
}
