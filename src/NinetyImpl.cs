/// <summary>
/// Constant node with no inputs and a Number output: NinetyImpl registers the connector layout, and
/// NinetyNode outputs the float 90 on every evaluation.
/// </summary>
public class NinetyImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new NinetyNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Number;
        Init(null, connectors, result);
    }
}
public class NinetyNode : Script.Node
{
    public NinetyNode() { name = "ninety"; }
    protected override object Impl() { result = 90.0f; return 0; }
}
