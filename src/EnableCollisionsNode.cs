/*
 * Node that, when its boolean first argument is true, clears TargetTrigger on a
 * Programmable-tagged object and passes that object through as its output.
 */
using UnityEngine;
public class EnableCollisionsNode : Script.Node
{
    public EnableCollisionsNode() { name = "enablecollisions"; }
    protected override object Impl()
    {
        bool apply = GetArg(0, false);
        Transform obj = GetArg(1, (Transform)null);
        if (obj != null && apply)
            if (obj.gameObject.tag == "Programmable")
                obj.GetComponent<ProgrammableValues>().TargetTrigger = false;
        result = obj;
        return 0;
    }
}
