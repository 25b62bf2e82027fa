/// <summary>
/// Constant node with no inputs and a Number output: FiftyImpl registers the connector layout, and
/// FiftyNode outputs the float 50 on every evaluation.
/// </summary>
public class FiftyImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new FiftyNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Number;
        Init(null, connectors, result);
    }
}
public class FiftyNode : Script.Node
{
    public FiftyNode() { name = "fifty"; }
    protected override object Impl() { result = 50.0f; return 0; }
}
