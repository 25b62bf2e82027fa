/*
 * Number node with inputs Value and Max whose output is Mathf.Max of the two.
 */
using UnityEngine;
public class MaxImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new MaxNode();
        string[] names = new string[]{ "Value", "Max" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Number, ConnectorTypes.Number };
        ConnectorTypes result = ConnectorTypes.Number;
        Init(names, types, result);
    }
}
public class MaxNode : Script.Node
{
    public MaxNode() { name = "max"; }
    protected override object Impl()
    {
        // Outputs the larger input, so Max acts as a floor; for example, Value 3 and Max 5 give 5.
        result = Mathf.Max(GetArg(0, 0.0f), GetArg(1, 0.0f));
        return 0;
    }
}
