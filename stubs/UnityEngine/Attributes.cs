// Stand-in for the Unity engine's script attributes (not the real engine): RequireComponent (AddComponent
// adds the required component first), HideInInspector, and SerializeField (Instantiate copies the field).
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_type;

		public RequireComponent(Type a_requiredComponent)
		{
			m_type = a_requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
