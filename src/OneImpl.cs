/// <summary>
/// Constant node with no inputs and a Number output: OneImpl registers the connector layout, and
/// OneNode outputs the float 1 on every evaluation.
/// </summary>
public class OneImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new OneNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Number;
        Init(null, connectors, result);
    }
}
public class OneNode : Script.Node
{
    public OneNode() { name = "one"; }
    protected override object Impl() { result = 1.0f; return 0; }
}
