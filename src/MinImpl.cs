/*
 * Number node with inputs Value and Min whose output is Mathf.Min of the two.
 */
using UnityEngine;
public class MinImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new MinNode();
        string[] names = new string[]{ "Value", "Min" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Number, ConnectorTypes.Number };
        ConnectorTypes result = ConnectorTypes.Number;
        Init(names, types, result);
    }
}
public class MinNode : Script.Node
{
    public MinNode() { name = "min"; }
    protected override object Impl()
    {
        // Outputs the smaller input, so Min acts as a ceiling; for example, Value 8 and Min 5 give
        // 5.
        result = Mathf.Min(GetArg(0, 0.0f), GetArg(1, 0.0f));
        return 0;
    }
}
