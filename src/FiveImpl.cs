/// <summary>
/// Constant node with no inputs and a Number output: FiveImpl registers the connector layout, and
/// FiveNode outputs the float 5 every time.
/// </summary>
public class FiveImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new FiveNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Number;
        Init(null, connectors, result);
    }
}
public class FiveNode : Script.Node
{
    public FiveNode() { name = "five"; }
    protected override object Impl() { result = 5.0f; return 0; }
}
