// Stand-in for the Unity engine: the attribute that the game's scripts carry.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		public System.Type Needed;

		public RequireComponent(System.Type needed)
		{
			Needed = needed;
		}
	}
}
