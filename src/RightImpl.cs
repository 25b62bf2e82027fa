/*
 * No-input Vector node that outputs the right value stored in the shared NodeContext's
 * MainObjectProperties. RightImpl hands its Factory context to the node in Begin.
 */
using UnityEngine;
public class RightImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new RightNode();
        ((RightNode)scriptNode).factory = Factory;
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(null, connectors, result);
    }
}
public class RightNode : Script.Node
{
    public NodeContext factory;
    public RightNode() { name = "right"; }
    protected override object Impl() { result = factory.MainObjectProperties.right; return 0; }
}
