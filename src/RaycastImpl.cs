/*
 * Two Object nodes that report a Programmable-tagged object hit by a ray and mark it through
 * ProgrammableValues.HitByRaycast. HitObjectNode reads a static Hit transform that it does not set
 * itself. RaycastNode casts its own ray from an input object along that object's forward axis when
 * Cast is true. Both output null when nothing qualifies.
 */
using UnityEngine;

public class HitObjectImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new HitObjectNode();
        ConnectorTypes[] connectors        = null;
        ConnectorTypes   result            = ConnectorTypes.Object;
        Init(null, connectors, result);
    }
}
public class HitObjectNode : Script.Node
{
    public HitObjectNode() { name = "hitobject"; }
    /// <summary>
    /// Static, so a single value is shared by every HitObjectNode instance.
    /// </summary>
    public static Transform Hit { get; set; }
    protected override object Impl()
    {
        result = null;
        if (Hit != null && Hit.gameObject.tag == "Programmable") {
            Hit.GetComponent<ProgrammableValues>().HitByRaycast = true;
            result = Hit;
        }
        return 0;
    }
}

public class RaycastImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new RaycastNode();
        string[] names = new string[]{ "Cast", "Object" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Bool, ConnectorTypes.Object };
        ConnectorTypes result = ConnectorTypes.Object;
        Init(names, types, result);
    }
}
public class RaycastNode : Script.Node
{
    public RaycastNode() { name = "raycast";}
    protected override object Impl()
    {
        bool     apply  = GetArg(0, false);
        Transform obj    = GetArg(1, (Transform)null);
        result           = null;
        RaycastHit hit;
        if (obj != null) {
            if (apply) {
                // With no distance or layer mask, the ray is unbounded against the default raycast
                // layers, and only the nearest collider is considered. If that collider is not
                // Programmable, the output is null even when a Programmable object lies behind it.
                if (Physics.Raycast(obj.position, obj.forward, out hit)) {
                    if (hit.collider.gameObject.tag == "Programmable") {
                        hit.collider.GetComponent<ProgrammableValues>().HitByRaycast = true;
                        result = hit.collider.transform;
                    }
                }
            }
        }
        return 0;
    }
}
