/*
 * No-input Vector node that outputs the scale value stored in the shared NodeContext's
 * MainObjectProperties. ScaleImpl hands its Factory context to the node in Begin.
 */
using UnityEngine;
public class ScaleImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ScaleNode();
        ((ScaleNode)scriptNode).factory = Factory;
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(null, connectors, result);
    }
}
public class ScaleNode : Script.Node
{
    public NodeContext factory;
    public ScaleNode() { name = "scale"; }
    protected override object Impl() { result = factory.MainObjectProperties.scale; return 0; }
}
