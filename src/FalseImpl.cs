/// <summary>
/// Constant node with no inputs and a Bool output: FalseImpl registers the connector layout, and
/// FalseNode outputs false on every evaluation.
/// </summary>
public class FalseImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new FalseNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(null, connectors, result);
    }
}
public class FalseNode : Script.Node
{
    public FalseNode() { name = "false"; }
    protected override object Impl() { result = false; return 0; }
}
