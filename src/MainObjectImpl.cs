/*
 * No-input Object node that outputs the Factory's main object Transform. The Transform is captured
 * once in Begin, so every evaluation returns that same reference.
 */
using UnityEngine;
public class MainObjectImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new MainObject();
        ((MainObject)scriptNode).main = Factory.MainObject;
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Object;
        Init(null, connectors, result);
    }
}
public class MainObject : Script.Node
{
    public Transform main;
    public MainObject() { name = "mainobject"; }
    protected override object Impl() { result = main; return 0; }
}
