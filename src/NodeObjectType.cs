/// <summary>
/// Render ids of the node screen's items, as NodeView numbers them (1 is the node's body).
/// </summary>
public static class NodeObjectType
{
	public const int Node = 1;
}
