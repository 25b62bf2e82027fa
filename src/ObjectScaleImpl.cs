/*
 * Node with one Object input whose Vector output describes the object's scale. Plain objects
 * report localScale, while Programmable-tagged objects report the offset TargetScale minus
 * InitialScale.
 */
using UnityEngine;
public class ObjectScaleImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ObjectScaleNode();
        string[] names = new string[]{ "Object" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Object };
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(names, types, result);
    }
}
public class ObjectScaleNode : Script.Node
{
    public ObjectScaleNode() { name = "objectscale"; }
    protected override object Impl()
    {
        Transform obj = GetArg(0, (Transform)null);
        result = Vector3.zero;
        if (obj != null) {
            result = obj.localScale;
            if (obj.gameObject.tag == "Programmable") {
                ProgrammableValues values = obj.GetComponent<ProgrammableValues>();
                // This is the same offset ScaleObjectNode adds to InitialScale; for example,
                // InitialScale (1,1,1) and TargetScale (3,1,1) give (2,0,0).
                result = values.TargetScale - values.InitialScale;
            }
        }
        return 0;
    }
}
