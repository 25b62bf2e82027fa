// Stand-in for the Unity engine: the attribute that the game's scripts carry.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		public System.Type m_Type0;

		public RequireComponent(System.Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
