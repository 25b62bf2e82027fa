/// <summary>
/// Equality node: EqualImpl declares two Number inputs named A and B with a Bool output, and
/// EqualNode outputs whether the two floats are exactly equal.
/// </summary>
public class EqualImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new EqualNode();
        string[] names = new string[]{ "A", "B" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Number, ConnectorTypes.Number };
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(names, types, result);
    }
}
public class EqualNode : Script.Node
{
    public EqualNode() { name = "equal"; }
    protected override object Impl()
    {
        float a = GetArg(0, 0.0f);
        float b = GetArg(1, 0.0f);
        // Exact float comparison, so 0.1 + 0.2 arriving as A will not equal 0.3 as B.
        result = a == b;
        return 0;
    }
}
