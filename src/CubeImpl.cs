/*
 * Builds a cube object from the Position, Scale and Rotation vector inputs and outputs it. Begin
 * loads the ScriptCube prefab from Resources, creates one inactive instance per node and hands it
 * to CubeNode. Impl writes position, scale and Euler rotation onto that same instance on each
 * evaluation. OnDestroy destroys the instance together with the component.
 */
using System;
using UnityEngine;
using Script;

public class CubeImpl : NodeImpl
{
    Transform instCube;

    public override void Begin()
    {
        scriptNode = new CubeNode();

        string[] inputNames = new string[] { "Position", "Scale", "Rotation" };
        ConnectorTypes[] inputConnectors = new ConnectorTypes[] { ConnectorTypes.Vector, ConnectorTypes.Vector, ConnectorTypes.Vector };
        ConnectorTypes outputConnector = ConnectorTypes.Object;
        Init(inputNames, inputConnectors, outputConnector);

        Transform prefabCube = ((GameObject)Resources.Load("ScriptCube")).transform;

        this.instCube = Instantiate(prefabCube, Vector3.zero, Quaternion.identity) as Transform;
        this.instCube.gameObject.name = "Cube";
        this.instCube.gameObject.SetActive(false);

        ((CubeNode)scriptNode).unityCube = instCube;
    }

    void OnDestroy()
    {
        if (instCube != null)
        {
            Destroy(instCube.gameObject);
        }
    }
}

public class CubeNode : Node
{
    public Transform unityCube;

    public CubeNode()
    {
        name = "cube";
    }

    protected override object Impl()
    {
        Vector3 position = GetArg<Vector3>(0, Vector3.zero);
        Vector3 scale = GetArg<Vector3>(1, Vector3.one);
        Vector3 rotation = GetArg<Vector3>(2, Vector3.zero);

        unityCube.gameObject.SetActive(true);

        unityCube.position = position;
        unityCube.localScale = scale;
        unityCube.localEulerAngles = rotation;

        // The cube is left inactive after setup, so it is never shown directly. Nodes such as
        // CreateObject activate the copies they make from it.
        unityCube.gameObject.SetActive(false);

        result = unityCube;

        return 0;
    }
}
