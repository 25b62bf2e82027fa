/*
 * Outputs, with no inputs, the object that the main object has collided with. Begin hands the
 * factory's MainObject to the node after Init, and Impl relies on that. Impl reads What from the
 * main object's OnCollisionInfo and outputs null when that component is absent.
 */
using System;
using UnityEngine;
using Script;

public class CollidingObjectImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new CollidingObjectNode();

        string[] inputNames = null;
        ConnectorTypes[] inputConnectors = null;
        ConnectorTypes outputConnector = ConnectorTypes.Object;
        Init(inputNames, inputConnectors, outputConnector);

        ((CollidingObjectNode)scriptNode).main = Factory.MainObject;
    }
}

public class CollidingObjectNode : Node
{
    public Transform main;

    public CollidingObjectNode()
    {
        name = "collidingobject";
    }

    protected override object Impl()
    {
        if (main.GetComponent<OnCollisionInfo>() != null)
        {
            result = main.GetComponent<OnCollisionInfo>().What;
        }
        else
        {
            result = null;
        }

        return 0;
    }
}
