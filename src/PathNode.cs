/*
 * Keeps one node of a linked chain of path nodes and builds the geometry for the segment from this
 * node to its next one. Each node that has a next node owns two cube objects with BoxCollider2D
 * components, a solid one and a trigger one, and ReOrientPathColliders fits both over that
 * segment. AddColliders, setFinishedCutPathNode and the edit-mode Update all lead into that
 * fitting. AddNext and DeleteNext splice nodes into or out of the chain and keep previousNode,
 * nextNode, indices, names and colliders in step. The cached forward vector is shared by the
 * stepping, fitting and wall-building code, and colliderWidth is a single static value for every
 * node.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathNode: MonoBehaviour
{
	/// <summary>
	/// Small diagonal offset that separates the green line to the next node from the red line to
	/// the previous one in OnDrawGizmos, so both lines stay visible.
	/// </summary>
	static Vector3 tempDelta = new Vector3(0.01f, 0.01f, 0.0f);
    /// <summary>
    /// Shared by all nodes: it is the thickness of each segment collider, the distance each step
    /// method moves, and the unit that the wall and area sizes are built from.
    /// </summary>
    public static float colliderWidth = 0.1f;

	/// <summary>
	/// Position in the chain; renameSubsequent rewrites it together with the object name "CN" +
	/// index.
	/// </summary>
	public int index = 0;
	public PathOfNodes path = null;
	/// <summary>
	/// Solid segment collider object, created on layer 12 and carrying a TwinRef that points back
	/// to this node and to the trigger.
	/// </summary>
	public BoxCollider2D pathCollider = null;
	/// <summary>
	/// Trigger twin of pathCollider, laid over the same segment with the same pose and scale.
	/// </summary>
	public BoxCollider2D pathColliderTrigger = null;
	public PathNode previousNode = null;
	public PathNode nextNode = null;

    /// <summary>
    /// Cached vector from this node to nextNode, which stays zero for a tail. The getter recomputes
    /// it only while it is zero, so moving nodes leaves it stale until setNextNode or
    /// ReOrientPathColliders refreshes it.
    /// </summary>
    Vector3 _forward = Vector3.zero;
    float addOffset = 1.0f;

    /// <summary>
    /// Links the next node and refreshes the cached forward. Passing null keeps the old forward,
    /// which is why DeleteNext zeroes it separately for a new tail.
    /// </summary>
    public void setNextNode(PathNode inNextNode)
    {
        nextNode = inNextNode;
        if (nextNode != null)
        {
            _forward = nextNode.transform.position - this.transform.position;
        }
    }

    public Vector3 forward
    {
        get
        {
            // Fills a cache that was never set, for example on a node loaded with nextNode already
            // assigned.
            if (_forward == Vector3.zero && nextNode != null)
            {
                _forward = nextNode.transform.position - this.transform.position;
            }
            return _forward;
        }
    }

    /// <summary>
    /// Moves the node colliderWidth along its own segment toward nextNode; for nodes at (0,0) and
    /// (2,0) with width 0.1 it ends at (0.1,0). performBeginStepForward pairs it with
    /// stepBackwardExcl.
    /// </summary>
    public void stepForward()
    {
        transform.position += colliderWidth * forward.normalized;

        Vector3 npos = transform.position;
        npos.Set(Mathf.Round(transform.position.x * 10.0f) / 10.0f, Mathf.Round(transform.position.y * 10.0f) / 10.0f, Mathf.Round(transform.position.z * 10.0f) / 10.0f);
    }

    /// <summary>
    /// Undoes stepForward by moving back along this node's own segment direction.
    /// </summary>
    public void stepBackwardExcl()
    {
        transform.position -= colliderWidth * forward.normalized;

        Vector3 npos = transform.position;
        npos.Set(Mathf.Round(transform.position.x * 10.0f) / 10.0f, Mathf.Round(transform.position.y * 10.0f) / 10.0f, Mathf.Round(transform.position.z * 10.0f) / 10.0f);
    }

    /// <summary>
    /// Moves the node back along the previous segment, which is what a tail needs because its own
    /// forward is zero. previousNode must be non-null.
    /// </summary>
    public void stepBackward()
    {
        transform.position -= colliderWidth * previousNode.forward.normalized;
        Vector3 npos = transform.position;
        npos.Set(Mathf.Round(transform.position.x * 10.0f) / 10.0f, Mathf.Round(transform.position.y * 10.0f) / 10.0f, Mathf.Round(transform.position.z * 10.0f) / 10.0f);
    }

    /// <summary>
    /// Maps the half-size corners of the solid collider through its transform, so the localScale
    /// set by ReOrientPathColliders stretches them into world units. Returns an all-zero Rect when
    /// there is no collider.
    /// </summary>
    public Rect getWorldRect()
    {
        Rect result = new Rect();

        if (pathCollider == null)
        {
            return result;
        }

        Vector3 max = pathCollider.transform.TransformPoint(pathCollider.center + new Vector2(pathCollider.size.x * 0.5f, pathCollider.size.y * 0.5f));
        Vector3 min = pathCollider.transform.TransformPoint(pathCollider.center - new Vector2(pathCollider.size.x * 0.5f, pathCollider.size.y * 0.5f));

        result.xMax = max.x;
        result.xMin = min.x;
        result.yMax = max.y;
        result.yMin = min.y;

        return result;
    }

    /// <summary>
    /// Uses the same corner mapping as getWorldRect, for any collider, and writes the result into
    /// the caller's Rect.
    /// </summary>
    public static void getColliderRect(BoxCollider2D collider, ref Rect result)
    {
        Vector3 max = collider.transform.TransformPoint(collider.center + new Vector2(collider.size.x * 0.5f, collider.size.y * 0.5f));
        Vector3 min = collider.transform.TransformPoint(collider.center - new Vector2(collider.size.x * 0.5f, collider.size.y * 0.5f));

        result.xMax = max.x;
        result.xMin = min.x;
        result.yMax = max.y;
        result.yMin = min.y;
    }
    
    /// <summary>
    /// Fits both segment colliders over the span from this node to nextNode and does nothing for a
    /// tail. The angle is the segment's direction, applied as a z rotation with x and y cleared.
    /// </summary>
    public void ReOrientPathColliders()
    {
        if (nextNode)
        {
            _forward = nextNode.transform.position - this.transform.position;
            // 57.29578 converts the Atan2 result from radians to degrees for the euler angle.
            float angle = 57.29578f * Mathf.Atan2(nextNode.transform.position.y - gameObject.transform.position.y, nextNode.transform.position.x - gameObject.transform.position.x);
            Vector3 scale;
            Vector3 position;

            // The last segment of a finished path is lengthened by colliderWidth and centred, so
            // it covers half a width past both ends: nodes at (0,0) and (2,0) with width 0.1 give
            // x scale 2.1 centred at (1,0), spanning -0.05 to 2.05. Other segments keep their
            // length and shift back half a width, spanning -0.05 to 1.95, so the next segment
            // starts where this one ends. path must be set here.
            if (nextNode.nextNode == null && !path.isUnderConstruct)
            {
                scale = new Vector3(forward.magnitude + colliderWidth, colliderWidth, 1.0f);
                position = this.transform.position + forward * 0.5f;
            } else
            {
                scale = new Vector3(forward.magnitude, colliderWidth, 1.0f);
                position = this.transform.position + forward * 0.5f - forward.normalized * colliderWidth * 0.5f;
            }

            // Solid and trigger receive identical position, rotation and scale, so the pair always
            // overlaps.
            if (pathCollider)
            {
                pathCollider.transform.position = position;
                Quaternion nrotation = pathCollider.transform.rotation;
                Vector3 dangles = nrotation.eulerAngles;
                dangles.x = 0.0f;
                dangles.y = 0.0f;
                dangles.z = angle;
                nrotation.eulerAngles = dangles;
                pathCollider.transform.rotation = nrotation;
                pathCollider.transform.localScale = scale;
            }

            if (pathColliderTrigger)
            {
                pathColliderTrigger.transform.position = position;
                Quaternion nrotation = pathColliderTrigger.transform.rotation;
                Vector3 dangles = nrotation.eulerAngles;
                dangles.x = 0.0f;
                dangles.y = 0.0f;
                dangles.z = angle;
                nrotation.eulerAngles = dangles;
                pathColliderTrigger.transform.rotation = nrotation;
                pathColliderTrigger.transform.localScale = scale;
            }
        }
    }

	/// <summary>
	/// Rebuilds this node's collider pair from scratch. The old objects are destroyed first, so a
	/// second call leaves no duplicates, and a tail ends up with no colliders.
	/// </summary>
	public void AddColliders(bool setSolidActive, int layer)
	{
		if (pathCollider)
		{
			DestroyImmediate(pathCollider.gameObject);
		}

		if (pathColliderTrigger)
		{
			DestroyImmediate(pathColliderTrigger.gameObject);
		}

		if (nextNode)
		{
            // The trigger is created before the solid collider because addSolidCollider stores
            // pathColliderTrigger in its TwinRef; the reverse order would record a missing twin.
            addTriggerCollider(layer);
            addSolidCollider(setSolidActive);

            ReOrientPathColliders();
        }
	}

    /// <summary>
    /// Creates the solid segment collider. The cube primitive keeps its MeshRenderer for drawing,
    /// but its 3D MeshCollider is removed so that the BoxCollider2D does the collision.
    /// </summary>
    void addSolidCollider(bool setEnabled)
    {
        if (nextNode)
        {
            GameObject newObject = GameObject.CreatePrimitive(PrimitiveType.Cube);

            if (gameObject.transform.parent != null)
            {
                newObject.transform.parent = gameObject.transform.parent;
            }
            DestroyImmediate(newObject.GetComponent<MeshCollider>());

            pathCollider = newObject.AddComponent<BoxCollider2D>();
            newObject.SetActive(setEnabled);

            TwinRef twinRef = pathCollider.gameObject.AddComponent("TwinRef") as TwinRef;
            twinRef.node = this;
            twinRef.twinCollider = pathColliderTrigger;

            // Copies the look of the previous segment, so the previous node must already have a
            // solid collider.
            if (previousNode)
            {
                MeshRenderer meshRenderer = newObject.GetComponent<MeshRenderer>();
                meshRenderer.material = previousNode.pathCollider.GetComponent<MeshRenderer>().material;
            }
            newObject.layer = 12;
            newObject.name = "PC (" + gameObject.name + ")";
        }
    }

    /// <summary>
    /// Creates the trigger collider on the given layer, with a PathColliderDescriptor whose parent
    /// is this node. Its material likewise comes from the previous node's trigger.
    /// </summary>
    void addTriggerCollider(int layer)
    {
        if (nextNode)
        {
            GameObject newObject = GameObject.CreatePrimitive(PrimitiveType.Cube);

            if (gameObject.transform.parent != null)
            {
                newObject.transform.parent = gameObject.transform.parent;
            }

            if (previousNode)
            {
                MeshRenderer meshRenderer = newObject.GetComponent<MeshRenderer>();
                meshRenderer.material = previousNode.pathColliderTrigger.GetComponent<MeshRenderer>().material;
            }
            DestroyImmediate(newObject.GetComponent<MeshCollider>());

            pathColliderTrigger = newObject.AddComponent<BoxCollider2D>();
            pathColliderTrigger.isTrigger = true;
            
            PathColliderDescriptor descriptor = newObject.AddComponent("PathColliderDescriptor") as PathColliderDescriptor;
            descriptor.parent = this;
            newObject.layer = layer;
            newObject.name = "PC (" + gameObject.name + ") tr";
        }
    }

	/// <summary>
	/// Inserts a clone of this node directly after it and returns the clone's object. The clone
	/// starts at this node's position plus addOffset on x, whether it lands inside the chain or is
	/// appended at the tail.
	/// </summary>
	public GameObject AddNext(bool pathColliderEnabled, int triggerLayer)
	{
        GameObject newGameObject = Instantiate(this.gameObject) as GameObject;
        if (transform.parent != null)
        {
            newGameObject.transform.parent = transform.parent;
        }
        newGameObject.transform.position = this.transform.position + Vector3.right * addOffset;
        newGameObject.transform.localScale = this.transform.localScale;
        PathNode newNode = newGameObject.GetComponent<PathNode>();
        // The clone copies this node's collider references. Clearing them stops AddColliders on
        // the clone from destroying this node's collider objects.
        newNode.pathCollider = null;
        newNode.pathColliderTrigger = null;
        if (newNode)
        {
            newNode.previousNode = this;
            // Inserting in the middle: the old next node is relinked to the clone, and the indices
            // after it are shifted up. With nodes 0, 1, 2 and AddNext on node 1, the clone goes
            // from index 1 to 2 and the old node 2 becomes 3.
            if (nextNode)
            {
                nextNode.previousNode = newNode;

                newNode.setNextNode(nextNode);
                newNode.renameSubsequent(gameObject, index);
                newNode.AddColliders(pathColliderEnabled, triggerLayer);
            } else
            {
                // Appending: the clone becomes the tail and, having no next node, gets no
                // colliders.
                newNode.index = this.index + 1;
                newGameObject.name = "CN" + newNode.index;
            }

            // Linked last so that this node's forward points at the clone.
            this.setNextNode(newNode);
        }
        return newGameObject;
    }

    /// <summary>
    /// Stops after the tail, at the head, on returning to startingObject in a loop, or when the
    /// indices are already below prevIndex, and caps the depth at index 10000.
    /// </summary>
    void renameSubsequent(GameObject startingObject, int prevIndex)
    {
        if (previousNode == null || gameObject.Equals(startingObject) || index < prevIndex)
        {
            return;
        }

        //  magic count
        if (index > 10000)
        {
            return;
        }
        // Each node takes the index one above its predecessor's new index, so the walk renumbers
        // the nodes consecutively.
        index = prevIndex + 1;
        gameObject.name = "CN" + index;

        if (nextNode != null)
        {
            nextNode.renameSubsequent(startingObject, index);
        }
    }

	/// <summary>
	/// Unlinks and destroys the next node together with its collider objects, then joins this node
	/// to the node after it. A node left as the tail drops its forward and its own colliders.
	/// </summary>
	public void DeleteNext()
	{
		if (nextNode)
		{
			// Stored before setNextNode replaces nextNode, so the right object is destroyed at the
			// end.
			GameObject nextObject = nextNode.gameObject;

			if (nextNode.pathCollider != null)
			{
				GameObject collider = nextNode.pathCollider.gameObject;
				DestroyImmediate(collider);
			}
			if (nextNode.pathColliderTrigger != null)
			{
				GameObject colliderTrigger = nextNode.pathColliderTrigger.gameObject;
				DestroyImmediate(colliderTrigger);
			}
			setNextNode(nextNode.nextNode);
			if (nextNode)
			{
				nextNode.previousNode = this;
			} else
			{
				// Cleared here because setNextNode(null) leaves the old forward in place.
				_forward = Vector3.zero;
				AddColliders(false, 0);
			}
			DestroyImmediate(nextObject);
        }
	}

	/// <summary>
	/// Layers 12 and 13 mark the solid and trigger colliders of a finished cut; any collider that
	/// is missing is created on those layers, and both are fitted over the segment.
	/// </summary>
	public void setFinishedCutPathNode()
	{
        if (pathColliderTrigger == null)
        {
            addTriggerCollider(13);
        } else
        {
            pathColliderTrigger.gameObject.layer = 13;
        }

        if (pathCollider == null)
        {
            addSolidCollider(true);
        } else
        {
            pathCollider.gameObject.SetActive(true);
            pathCollider.gameObject.layer = 12;
        }
        ReOrientPathColliders();
    }

    /// <summary>
    /// Places one instance of wallPrefab beside the segment from this node to nextNode. It needs
    /// previousNode, nextNode, and a nextNode that itself has a next node, because both
    /// neighbouring segment directions are read. The normal uses only the signs of the segment's x
    /// and y, so it is perpendicular for axis-aligned segments.
    /// </summary>
    public void createWall(Transform wallPrefab, GameObject wallsParent)
    {
        Vector3 prevForward = previousNode.forward;
        Vector3 nextForward = nextNode.forward;

        Transform createdTransform = Instantiate(wallPrefab) as Transform;
        GameObject createdWall = createdTransform.gameObject;

        createdWall.transform.parent = wallsParent.transform;
             
        float extrudeCoef = 2.0f;
        Vector3 midWallForward = nextNode.transform.position - transform.position;
        // Left-hand normal (-y, x) of length colliderWidth * (1 + 0.5 * (extrudeCoef - 1)). With
        // width 0.1 that length is 0.15, so a segment along +x gives (0, 0.15, 0).
        Vector3 midWallNormal = new Vector3(-(colliderWidth + 0.5f * (extrudeCoef - 1.0f) * colliderWidth) * (midWallForward.y == 0 ? 0 : Mathf.Sign(midWallForward.y)), (colliderWidth + 0.5f * (extrudeCoef - 1.0f) * colliderWidth) * (midWallForward.x == 0 ? 0 : Mathf.Sign(midWallForward.x)), 0.0f);

        // Each flag compares one neighbouring segment direction with the normal; together they
        // decide how much the wall length changes at its ends.
        bool convexAngle = Vector3.Dot(-prevForward, midWallNormal) > 0.0f;
        bool convexAngle2 = Vector3.Dot(midWallNormal, nextForward) > 0.0f;

        float change = 0.0f;
        Vector3 translateOffset = Vector3.zero;
        // With width 0.1: when both flags hold, change is -0.1; when neither holds, it is 0.5;
        // when only one holds, it is 0.2 plus a 0.15 shift along the segment, toward the next node
        // if only the first flag holds and toward this node otherwise.
        if (convexAngle && convexAngle2)
        {
            change = -colliderWidth;
        }
        else if (!convexAngle && !convexAngle2)
        {
            change = colliderWidth * (2 * (extrudeCoef + 0.5f));
        } else
        {
            change = colliderWidth * extrudeCoef;
            if (convexAngle)
            {
                translateOffset = midWallForward.normalized * (colliderWidth * (1.0f + 0.5f * (extrudeCoef - 1.0f)));
            } else
            {
                translateOffset = -1.0f * midWallForward.normalized * (colliderWidth * (1.0f + 0.5f * (extrudeCoef - 1.0f)));
            }
        }

        Vector3 scale = createdWall.transform.localScale;
        // Along the segment's axis the wall length is the segment length plus change; across it
        // the width is colliderWidth * extrudeCoef (0.2 at width 0.1). A segment of length 2 along
        // x with both flags set gives x scale 1.9. The z scale is 0.
        scale.Set((midWallForward.x == 0) ? colliderWidth * extrudeCoef : (change + Mathf.Abs(midWallForward.x)), (midWallForward.y == 0) ? colliderWidth * extrudeCoef : (change + Mathf.Abs(midWallForward.y)), 0.0f);
        createdWall.transform.localScale = scale;

        // The wall centre is the segment midpoint pushed out by the normal and shifted by
        // translateOffset.
        Vector3 position = 0.5f * (nextNode.transform.position + this.transform.position);
        createdWall.transform.position = position + midWallNormal + translateOffset;
    }

    // Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
        // With ExecuteInEditMode, this refits the colliders on every editor frame while nodes are
        // dragged; in play mode the method does nothing.
        if (!Application.isPlaying)
        {
            ReOrientPathColliders();
        }
        return;
	}

    /// <summary>
    /// A yellow sphere marks the node, a green line goes to the next node and a red line goes to
    /// the previous one.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, 0.5f);
        if (nextNode)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(transform.position + tempDelta, nextNode.transform.position + tempDelta);
        }
        if (previousNode)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position - tempDelta, previousNode.transform.position - tempDelta);
        }
    }
}
