/*
 * No-input Vector node that outputs the position stored in the shared NodeContext's
 * MainObjectProperties. OriginImpl hands its Factory context to the node in Begin.
 */
using UnityEngine;
public class OriginImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new OriginNode();
        ((OriginNode)scriptNode).factory = Factory;
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(null, connectors, result);
    }
}
public class OriginNode : Script.Node
{
    public NodeContext factory;
    public OriginNode() { name = "origin"; }
    protected override object Impl() { result = factory.MainObjectProperties.position; return 0; }
}
