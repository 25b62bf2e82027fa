/*
 * No-input Vector node that outputs the forward value stored in the shared NodeContext's
 * MainObjectProperties. ForwardImpl hands its Factory context to the node in Begin, before Init.
 */
using UnityEngine;
public class ForwardImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ForwardNode();
        ((ForwardNode)scriptNode).factory = Factory;
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(null, connectors, result);
    }
}
public class ForwardNode : Script.Node
{
    public NodeContext factory;
    public ForwardNode() { name = "forward"; }
    protected override object Impl() { result = factory.MainObjectProperties.forward; return 0; }
}
