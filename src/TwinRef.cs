/*
 * Component on a solid segment collider that links it back to the node that owns it and to that
 * node's trigger collider.
 */
using UnityEngine;

public class TwinRef : MonoBehaviour
{
    public BoxCollider2D twinCollider = null;
    public PathNode node = null;
}
