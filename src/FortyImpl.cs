/// <summary>
/// Constant node with no inputs and a Number output: FortyImpl registers the connector layout, and
/// FortyNode outputs the float 40 on every evaluation.
/// </summary>
public class FortyImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new FortyNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Number;
        Init(null, connectors, result);
    }
}
public class FortyNode : Script.Node
{
    public FortyNode() { name = "forty"; }
    protected override object Impl() { result = 40.0f; return 0; }
}
