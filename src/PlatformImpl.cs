/*
 * Object node that supplies one reusable platform cube. PlatformImpl loads the ScriptCube resource
 * in Begin, creates a single inactive copy named Cube, gives it and the main object to the node,
 * and destroys it in OnDestroy. Each evaluation repositions that same cube, leaves it inactive and
 * outputs it.
 */
using UnityEngine;
public class PlatformImpl : NodeImpl
{
    private Transform instPlatform;
    public override void Begin()
    {
        scriptNode = new PlatformNode();
        ConnectorTypes[] connectors = null;
        ConnectorTypes result = ConnectorTypes.Object;
        Init(null, connectors, result);
        Transform prefPlatform = ((GameObject)Resources.Load("ScriptCube")).transform;
        instPlatform = Instantiate(prefPlatform, Vector3.zero, Quaternion.identity) as Transform;
        instPlatform.gameObject.name = "Cube";
        instPlatform.gameObject.SetActive(false);
        ((PlatformNode)scriptNode).inst = instPlatform;
        ((PlatformNode)scriptNode).main = Factory.MainObject;
    }
    private void OnDestroy()
    {
        if (instPlatform != null)
            Destroy(instPlatform.gameObject);
    }
}
public class PlatformNode : Script.Node
{
    public Transform inst, main;
    public PlatformNode() { name = "platform"; }
    protected override object Impl()
    {
        inst.gameObject.SetActive(true);
        inst.localScale = new Vector3(5.0f,1.0f,5.0f);
        // The offset is forward scaled per axis by the cube's scale and then halved; for example,
        // forward (0,0,1) gives (0,0,5) times 0.5, which places the cube 2.5 units ahead.
        inst.position = main.position + Vector3.Scale(main.forward, inst.localScale) * 0.5f;
        inst.rotation = Quaternion.identity;
        inst.gameObject.SetActive(false);
        result = inst;
        return 0;
    }
}
