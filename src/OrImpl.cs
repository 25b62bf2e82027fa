/// <summary>
/// Boolean node with two Bool inputs, A and B, whose output is their logical OR.
/// </summary>
public class OrImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new OrNode();
        string[] names = new string[]{ "A", "B" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Bool, ConnectorTypes.Bool };
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(names, types, result);
    }
}
public class OrNode : Script.Node
{
    public OrNode() { name = "or"; }
    protected override object Impl()
    {
        // Missing inputs default to false. The B read is skipped when A is true because ||
        // short-circuits.
        result = GetArg(0, false) || GetArg(1, false);
        return 0;
    }
}
