/*
 * Lets a graph turn collisions of a programmable object on or off, and passes the object through
 * as the output.
 */
using System;
using UnityEngine;
using Script;
public class AllowCollisionsImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new AllowCollisionsNode();

        string[] inputNames = new string[] { "Allow", "Object" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Object };
        ConnectorTypes outputConnector = ConnectorTypes.Object;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class AllowCollisionsNode : Node
{
    public AllowCollisionsNode()
    {
        name = "allowcollisions";
    }

    protected override object Impl()
    {
        Transform tr = GetArg<Transform>(1);
        if (tr != null && tr.gameObject.tag == "Programmable")
        {
            ProgrammableValues pv = tr.GetComponent<ProgrammableValues>();
            // Allow true sets TargetTrigger false. The inverted current flag is passed as GetArg's
            // second argument, so if GetArg returns it, the flag stays unchanged.
            pv.TargetTrigger = !GetArg<bool>(0, !pv.TargetTrigger);
        }
        result = tr;
        return 0;
    }
}
