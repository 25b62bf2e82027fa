/*
 * Spawns a copy of the Object input while Create is true, at most once per 0.125 s per node. The
 * output is the latest copy, or null before the first one. Each node keeps only one copy: the
 * previous copy's ProgrammableBullet is told to Finish before a new copy is made, and the same
 * happens to the last copy when CreateObjectImpl is destroyed.
 */
using System;
using UnityEngine;
using Script;
public class CreateObjectImpl : NodeImpl
{
    public override void Begin()
    {
        scriptNode = new CreateObjectNode();

        string[] inputNames = new string[] { "Create", "Object" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Bool, ConnectorTypes.Object };
        ConnectorTypes outputConnector = ConnectorTypes.Object;
        Init(inputNames, inputConnectors, outputConnector);
    }

    void OnDestroy()
    {
        Transform obj = ((CreateObjectNode)scriptNode).instObject;
        if (obj != null)
        {
            obj.GetComponent<ProgrammableBullet>().Finish();
        }
    }
}

public class CreateObjectNode : Node
{
    public Transform instObject;

    const float delay = 0.125f;
    float timeOfLastUse;

    public CreateObjectNode()
    {
        name = "createobject";
    }

    protected override object Impl()
    {
        if (GetArg<bool>(0) && timeOfLastUse + delay < Time.time)
        {
            Transform prefab = GetArg<Transform>(1);
            if (prefab != null)
            {
                if (instObject != null)
                {
                    instObject.GetComponent<ProgrammableBullet>().Finish();
                }

                // The copy takes the source's world position and rotation and is activated after
                // setup. So an inactive source, such as CubeNode's cube, still yields an active
                // copy.
                instObject = UnityEngine.Object.Instantiate(prefab, prefab.position, prefab.rotation) as Transform;
                instObject.name = "Object";
                instObject.gameObject.AddComponent<ProgrammableBullet>();

                instObject.gameObject.SetActive(true);

                timeOfLastUse = Time.time;
            }
        }

        result = instObject;

        return 0;
    }
}
