/*
 * Groups arrays of draggable and droppable transforms with one nodeBody transform, as a
 * serializable plain class.
 */
using UnityEngine;

[System.Serializable]
public class Connectors
{
    public Transform[] draggables;
    public Transform[] droppables;
    public Transform nodeBody;
}
