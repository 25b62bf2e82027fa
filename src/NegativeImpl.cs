/// <summary>
/// Number node with one Value input whose output is its negation, for example 4 becomes -4. A
/// missing value defaults to 0.
/// </summary>
public class NegativeImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new NegativeNode();
        string[] names = new string[]{ "Value" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Number };
        ConnectorTypes result = ConnectorTypes.Number;
        Init(names, types, result);
    }
}
public class NegativeNode : Script.Node
{
    public NegativeNode() { name = "negative"; }
    protected override object Impl()
    {
        result = -GetArg(0, 0.0f);
        return 0;
    }
}
