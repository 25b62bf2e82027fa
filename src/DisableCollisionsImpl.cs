/*
 * Turns collisions off for a programmable object. When Apply is true and the Object input is
 * tagged Programmable, the node sets its TargetTrigger to true, and it outputs the object in every
 * case. Apply false leaves the flag as it is, because this node never sets it back to false.
 */
using System;
using UnityEngine;
using Script;
public class DisableCollisionsImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new DisableCollisionsNode();

        string[] inputNames = new string[] { "Apply", "Object" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Object };
        ConnectorTypes outputConnector = ConnectorTypes.Object;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class DisableCollisionsNode : Node
{
    public DisableCollisionsNode()
    {
        name = "disablecollisions";
    }

    protected override object Impl()
    {
        bool apply = GetArg<bool>(0);
        Transform tr = GetArg<Transform>(1);
        if (tr != null && apply && tr.gameObject.tag == "Programmable")
        {
            ProgrammableValues pv = tr.GetComponent<ProgrammableValues>();

            pv.TargetTrigger = true;
        }
        result = tr;
        return 0;
    }
}
