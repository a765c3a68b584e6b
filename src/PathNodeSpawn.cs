/*
 * Empty marker; PathController treats targets carrying it as spawn nodes.
 */
using UnityEngine;

public class PathNodeSpawn : MonoBehaviour 
{
}
