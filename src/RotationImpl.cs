/*
 * No-input Vector node that outputs the rotation value stored in the shared NodeContext's
 * MainObjectProperties. RotationImpl hands its Factory context to the node in Begin, before Init.
 */
using UnityEngine;
public class RotationImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new RotationNode();
        ((RotationNode)scriptNode).factory = Factory;
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Vector;
        Init(null, connectors, result);
    }
}
public class RotationNode : Script.Node
{
    public NodeContext factory;
    public RotationNode() { name = "rotation"; }
    protected override object Impl() { result = factory.MainObjectProperties.rotation; return 0; }
}
