/// <summary>
/// Arithmetic node with two Number inputs, A and B, and a Number output equal to their product.
/// </summary>
public class MultiplyImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new MultiplyNode();
        string[] names = new string[]{ "A", "B" };
        ConnectorTypes[] types = new ConnectorTypes[]{ ConnectorTypes.Number, ConnectorTypes.Number };
        ConnectorTypes result = ConnectorTypes.Number;
        Init(names, types, result);
    }
}
public class MultiplyNode : Script.Node
{
    public MultiplyNode() { name = "multiply"; }
    protected override object Impl()
    {
        // With the 0 defaults given to GetArg, a missing factor makes the product 0, for example 0
        // times 7 gives 0.
        float a = GetArg(0, 0.0f);
        float b = GetArg(1, 0.0f);
        result = a * b;
        return 0;
    }
}
