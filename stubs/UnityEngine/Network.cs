// Stand-in for the Unity engine's legacy multiplayer networking (not the real engine): always a single local player.
// Network.isServer is false, Network.Instantiate is a plain Object.Instantiate, every NetworkView is mine.
using System;

namespace UnityEngine
{
	public sealed class Network
	{
		public static bool isServer { get { return false; } }

		public static Object Instantiate(Object a_prefab, Vector3 a_position, Quaternion a_rotation, int a_group)
		{
			return Object.Instantiate(a_prefab, a_position, a_rotation);
		}
	}

	public sealed class NetworkView : Behaviour
	{
		public bool isMine { get { return true; } }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}
}
