/// <summary>
/// Comparison node with two Number inputs, A and B, and a Bool output that is true only when A is
/// strictly less than B.
/// </summary>
public class LessThanImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new LessThanNode();
        string[] names = new string[]{ "A", "B" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Number, ConnectorTypes.Number };
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(names, types, result);
    }
}
public class LessThanNode : Script.Node
{
    public LessThanNode() { name = "lessthan"; }
    protected override object Impl()
    {
        float a = GetArg(0, 0.0f);
        float b = GetArg(1, 0.0f);
        // Equal values give false; for example, A 2 and B 2 output false.
        result = a < b;
        return 0;
    }
}
