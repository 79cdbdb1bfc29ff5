/*
 * Holds a chain of PathNode children, tracked by its begin and end nodes and a length count. Start
 * finds the ends once. Index lookups, Drop and the area sum all walk nextNode links from begin.
 * The finishing calls move the begin node one colliderWidth forward and the tail one back, and
 * stepForwardPerformed records the begin step so that it is applied or undone at most once.
 */
using UnityEngine;

public class PathOfNodes : MonoBehaviour
{
	public PathNode begin = null;
	public PathNode end = null;

	public bool hasEnds = false;
	public int length = 0;

    PathNode beforeCutNode;
    PathNode beginCutNode;
    public bool isUnderConstruct = false;
    public bool stepForwardPerformed = false;

	void Start()
	{
		hasEnds = FindEnds();
        stepForwardPerformed = false;
    }

	/// <summary>
	/// Counts the child nodes. Only for ends not already assigned, it takes the first child without
	/// a previous node as begin and the first child without a next node as end. Returns true when
	/// begin is a real head or any end exists; for a closed loop neither search succeeds and begin
	/// falls back to an object looked up by name.
	/// </summary>
	bool FindEnds()
	{
		PathNode[] nodeStack = GetComponentsInChildren<PathNode>();
		length = nodeStack.Length;

		if (!begin)
		{
			foreach (PathNode node in nodeStack)
			{
				if (!node.previousNode)
				{
					begin = node;
					break;
				}
			}
		}

		if (!end)
		{
			foreach (PathNode node in nodeStack)
			{
				if (!node.nextNode)
				{
					end = node;
					break;
				}
			}
		}

        bool res = (begin && !begin.previousNode) || end;

        if (!begin)
        {
            begin = GameObject.Find("CN0-").GetComponent<PathNode>();
        }
        return res;
    }

	void Update()
	{

	}

	/// <summary>
	/// Walks index links from begin. An index of 0 or a negative index gives begin, and an index
	/// past the tail gives null.
	/// </summary>
	public PathNode this[int index]
	{
		get
		{
			PathNode start;
			if (begin)
			{
				start = begin;
			} else
			{
				start = null;
			}
			if (start)
			{
				for (; start != null && index-- > 0; start = start.nextNode)
				{
				}
			}
			return start;
		}
	}

	public void Drop()
	{
		if (length > 2)
		{
			// Each node from index length - 2 down to 1 deletes its next, leaving begin and the node after it.
			for (int i = length - 2; i >= 1; i--)
			{
				PathNode node = this[i];
				node.DeleteNext();
			}
			// The two nodes that remain are begin and this[1]; paths of two or fewer nodes are
			// left untouched.
			end = this[1];
			length = 2;
		}
	}

	/// <summary>
	/// Tags the trigger of the last segment, which belongs to the node before end because a tail
	/// has no colliders, and resets the segment before it to "Untagged".
	/// </summary>
	public void SetLastColliderTriggerTag(string newTag)
	{
		PathNode node = end.previousNode;
		node.pathColliderTrigger.tag = newTag;
		node = node.previousNode;
		if (node != null)
		{
			node.pathColliderTrigger.tag = "Untagged";
		}
	}

	/// <summary>
	/// The flag pairs this method with performBeginStepBackward, so repeated calls move begin only
	/// once.
	/// </summary>
	public void performBeginStepForward()
	{
        if (!stepForwardPerformed)
        {
            begin.stepForward();

            begin.ReOrientPathColliders();

            stepForwardPerformed = true;
        }
    }

	public void performBeginStepBackward()
	{
        if (stepForwardPerformed)
        {
            begin.stepBackwardExcl();

            begin.ReOrientPathColliders();

            stepForwardPerformed = false;
        }
    }

	public void setUnfinishedCutPath()
	{
        performBeginStepBackward();
    }

	/// <summary>
	/// Shortens the path at both ends by one colliderWidth. Begin steps forward, each node gets its
	/// finished colliders, and the tail steps back along the last segment, after which the node
	/// before it refits the shortened last segment.
	/// </summary>
	public void setFinishedCutPath()
	{
        if (begin != null)
        {
            PathNode node = begin;
            performBeginStepForward();

            do
            {
                node.setFinishedCutPathNode();
                if (node.nextNode == null)
                {
                    node.stepBackward();
                    node.previousNode.ReOrientPathColliders();
                }
                node = node.nextNode;

            } while (node != null);
        }
    }

    /// <summary>
    /// Area covered by the segment colliders: each segment length times colliderWidth, stopping at
    /// the tail or when a loop returns to begin; begin must be set. With ends, one width squared is
    /// subtracted, so segments 2 and 3 long at width 0.1 give 0.5 - 0.01 = 0.49.
    /// </summary>
    public float getSquare()
    {
        float square = 0.0f;
        PathNode node = begin;

        do
        {
            square += node.forward.magnitude * PathNode.colliderWidth;

            node = node.nextNode;
        } while (node != null && node != begin);

        if (hasEnds)
        {
            square -= (PathNode.colliderWidth * PathNode.colliderWidth);
        }

        return square;
    }

}
