/*
 * Links a collider object back to its parent PathNode.
 */
using UnityEngine;

public class PathColliderDescriptor : MonoBehaviour 
{
	public PathNode parent;
}
