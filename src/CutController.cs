using System.Collections.Generic;
using Clipper2Lib;
using UnityEngine;

/// <summary>
/// Draws the marker's cut through the field as a path of nodes. When the marker reaches its area
/// again the cut stays as border and every part of the field that holds no enemy is captured.
/// </summary>
public class CutController : MonoBehaviour {

	public bool Cutting = false;
	public Material filledMaterial;

	PlayerController player;
	ObjectsManager manager;
	ClipperController clipper;
	PathOfNodes cutPath;

	void Start () {
		player = GetComponent<PlayerController>();
		manager = player.manager;
		clipper = ClipperController.theOne;
		// The manager's cut path serves every cut; it shows only while one is drawn.
		cutPath = manager.cutPath;
		cutPath.gameObject.SetActive(false);
	}

	/// <summary>
	/// The cut begins where the marker left its area and runs to the marker.
	/// </summary>
	public void startCut () {
		Cutting = true;
		player.setAttackable(true);
		cutPath.gameObject.SetActive(true);
		cutPath.begin.transform.position = player.positionOnPath;
		moveEnd();
		cutPath.SetLastColliderTriggerTag("EdgeCutLine");
	}

	public void continueCut () {
		moveEnd();
	}

	/// <summary>
	/// The turn point becomes a corner that owns the colliders of the segment behind it, and a new end
	/// follows the marker. On the step that began the cut the marker may still stand where the cut
	/// begins: no corner then.
	/// </summary>
	public void processCutTurn (bool outer) {
		moveEnd();
		PathNode corner = cutPath.end;
		if (outer && corner.transform.position == cutPath.begin.transform.position) {
			return;
		}
		corner.AddNext(false, 15);
		cutPath.end = corner.nextNode;
		cutPath.length++;
		corner.AddColliders(false, 15);
		moveEnd();
		cutPath.SetLastColliderTriggerTag("EdgeCutLine");
	}

	/// <summary>
	/// The cut's strip leaves the playable area and a copy of the cut stays as border (layers 12/13).
	/// The parts with no enemy are captured, with the acids in them; the area lost by the playable
	/// area is the captured share.
	/// </summary>
	public void finishCut () {
		Cutting = false;
		player.setAttackable(false);
		moveEnd();
		float before = clipper.Square;
		clipper.addExcludeCirclePath(cutPath, 0, 1);
		clipper.execute(true);

		PathOfNodes border = Instantiate(cutPath) as PathOfNodes;
		border.transform.parent = manager.fillerPaths.transform;
		border.isUnderConstruct = false;
		border.setFinishedCutPath();
		dropCut();

		EnemyController[] enemies = manager.enemies.GetComponentsInChildren<EnemyController>();
		List<Path64> taken = clipper.result.FindAll(part => Clipper.Area(part) > 0
			&& !System.Array.Exists(enemies, e => ClipperController.contains(part, e.transform.position)));
		// A hole goes with the part around it.
		clipper.result.RemoveAll(part => taken.Contains(part)
			|| Clipper.Area(part) < 0 && taken.Exists(t => Clipper.PointInPolygon(part[0], t) == PointInPolygonResult.IsInside));
		clipper.setInitialFromResult();

		foreach (Path64 part in taken) {
			fill(part);
		}
		foreach (AcidController acid in manager.acids.GetComponentsInChildren<AcidController>()) {
			if (taken.Exists(part => ClipperController.contains(part, acid.initialPosition))) {
				acid.kill();
			}
		}
		manager.filledSquare += before - clipper.Square;
		manager.setFilledPercentage(100 * manager.filledSquare / manager.fullSquare);
	}

	public void removeCutPath () {
		Cutting = false;
		dropCut();
	}

	void moveEnd () {
		Vector3 p = transform.position;
		p.z = 0;
		cutPath.end.transform.position = p;
		cutPath.end.previousNode.ReOrientPathColliders();
	}

	/// <summary>
	/// Back to the first segment, hidden.
	/// </summary>
	void dropCut () {
		cutPath.Drop();
		cutPath.gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows a captured part: a body under the fillers over a ring of bare nodes under the filler paths.
	/// </summary>
	void fill (Path64 part) {
		PathOfNodes ring = new GameObject("FillerPath").AddComponent<PathOfNodes>();
		ring.transform.parent = manager.fillerPaths.transform;
		PathNode previous = null;
		foreach (Point64 p in part) {
			PathNode node = new GameObject("CN" + ring.length++).AddComponent<PathNode>();
			node.transform.parent = ring.transform;
			node.transform.position = ClipperController.getFromClipper(p);
			node.path = ring;
			if (previous == null) {
				ring.begin = node;
			} else {
				previous.setNextNode(node);
				node.previousNode = previous;
			}
			previous = node;
		}
		previous.setNextNode(ring.begin);
		ring.begin.previousNode = previous;

		Transform body = (Transform)Instantiate(manager.FieldBodyPrefab);
		body.parent = manager.fillers.transform;
		body.gameObject.name = "FillerBody";
		body.renderer.material = filledMaterial;
		FieldController fc = body.GetComponent<FieldController>();
		fc.initialPath = ring;
		fc.init();
		fc.updateFromPath();
	}
}
