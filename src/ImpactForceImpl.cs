/*
 * No-input Number node that reports the Force stored on the main object's OnCollisionInfo
 * component. ImpactForceImpl copies Factory.MainObject into the node during Begin.
 */
using UnityEngine;
public class ImpactForceImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new ImpactForceNode();
        ((ImpactForceNode)scriptNode).main = Factory.MainObject;
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Number;
        Init(null, connectors, result);
    }
}
public class ImpactForceNode : Script.Node
{
    public Transform main;
    public ImpactForceNode() { name = "impactforce"; }
    protected override object Impl()
    {
        OnCollisionInfo collision = main.GetComponent<OnCollisionInfo>();
        // When the main object has no OnCollisionInfo component, the output is 0 rather than an
        // error.
        result = collision != null ? collision.Force : 0.0f;
        return 0;
    }
}
