/*
 * Adds a force to a programmable object and passes the object through as the output. Each node
 * applies a push at most once per 0.125 s, and the push is added onto the object's accumulated
 * TargetForce.
 */
using System;
using UnityEngine;
using Script;
public class ApplyForceImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ApplyForceNode();

        string[] inputNames = new string[] { "Apply", "Object", "Force" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Object, ConnectorTypes.Vector };
        ConnectorTypes outputConnector = ConnectorTypes.Object;

        Init(inputNames, inputConnectors, outputConnector);
    }
}

public class ApplyForceNode : Node
{
    public ApplyForceNode()
    {
        name = "applyforce";
    }

    protected override object Impl()
    {
        bool apply = GetArg<bool>(0);
        Vector3 targetForce = Vector3Extension.MakeValid(GetArg<Vector3>(2) * 5.0f, 1000);
        // The Force input is scaled by 5, checked by MakeValid with limit 1000, then clamped to
        // magnitude 1000. For example, (300, 0, 0) becomes (1500, 0, 0), and if MakeValid leaves
        // it as is, it clamps to (1000, 0, 0).
        targetForce = Vector3.ClampMagnitude(targetForce, 1000);
        Transform target = GetArg<Transform>(1);

        if (apply && targetForce.magnitude > 0 && target != null)
        {
            ProgrammableValues pv = target.GetComponent<ProgrammableValues>();
            if (pv != null)
            {
                // A push must come strictly more than 0.125 s after the last one. timeOfLastUse
                // starts at 0, so the first push needs Time.time above 0.125.
                if (timeOfLastUse + delay < Time.time)
                {
                    pv.TargetForce = pv.TargetForce + targetForce;
                    timeOfLastUse = Time.time;
                }
            }
        }
        result = target;

        return 0;
    }

    const float delay = 0.125f;
    float timeOfLastUse;
}
