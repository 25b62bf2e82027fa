/// <summary>
/// Boolean node with one Value input whose Bool output is the input's negation.
/// </summary>
public class NotImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new NotNode();
        string[] names = new string[]{ "Value" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Bool };
        ConnectorTypes result = ConnectorTypes.Bool;
        Init(names, types, result);
    }
}
public class NotNode : Script.Node
{
    public NotNode() { name = "not"; }
    protected override object Impl()
    {
        // The default is true, so a missing input outputs false.
        result = !GetArg(0, true);
        return 0;
    }
}
