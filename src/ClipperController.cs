using System.Collections.Generic;
using Clipper2Lib;
using UnityEngine;

/// <summary>
/// Holds the playable area in Clipper's integer space: the subject polygons less the clip polygons.
/// </summary>
public class ClipperController : MonoBehaviour {

	public static ClipperController theOne;
	static float scale = 1000;

	Paths64 initial = new Paths64();
	Paths64 clips = new Paths64();
	public Paths64 result;

	void Awake () {
		theOne = this;
		// Until the first execute the area is the subjects themselves; a single field is never executed.
		result = initial;
	}

	public static int getForClipper (float v) {
		return Mathf.RoundToInt(v * scale);
	}

	public static Vector3 getFromClipper (Point64 p) {
		return new Vector3(p.X / scale, p.Y / scale, 0);
	}

	public static bool contains (Path64 polygon, Vector2 p) {
		return Clipper.PointInPolygon(new Point64(getForClipper(p.x), getForClipper(p.y)), polygon) != PointInPolygonResult.IsOutside;
	}

	/// <summary>
	/// The playable area in world units.
	/// </summary>
	public float Square {
		get { return (float)(Clipper.Area(result) / (scale * scale)); }
	}

	public void AddPath (List<ClipperLib.IntPoint> polygon, ClipperLib.PolyType type) {
		Path64 path = new Path64();
		foreach (ClipperLib.IntPoint p in polygon) {
			path.Add(new Point64(p.X, p.Y));
		}
		// One orientation for all, so that overlapping outlines add up under the non-zero rule.
		if (!Clipper.IsPositive(path)) {
			path.Reverse();
		}
		(type == ClipperLib.PolyType.ptSubject ? initial : clips).Add(path);
	}

	/// <summary>
	/// Clips the strip one collider width wide around part `part` of `parts` of the path's segments.
	/// A ring that comes back to begin counts its closing segment too.
	/// </summary>
	public void addExcludeCirclePath (PathOfNodes path, int part, int parts) {
		Path64 line = new Path64();
		PathNode node = path.begin;
		do {
			line.Add(new Point64(getForClipper(node.transform.position.x), getForClipper(node.transform.position.y)));
			node = node.nextNode;
		} while (node != null && node != path.begin);
		if (node != null) {
			line.Add(line[0]);
		}
		int n = line.Count - 1;
		int from = part * n / parts;
		Path64 piece = new Path64(line.GetRange(from, (part + 1) * n / parts - from + 1));
		clips.AddRange(Clipper.InflatePaths(new Paths64 { piece }, getForClipper(PathNode.colliderWidth) / 2, JoinType.Miter, EndType.Square));
	}

	/// <summary>
	/// The subjects less the clips, or with difference false their union.
	/// </summary>
	public void execute (bool difference) {
		result = difference ? Clipper.Difference(initial, clips, FillRule.NonZero) : Clipper.Union(initial, clips, FillRule.NonZero);
	}

	public void setInitialFromResult () {
		initial = result;
		clips = new Paths64();
	}

	/// <summary>
	/// Whether the point lies in the playable area: inside an odd number of its outlines (holes included).
	/// </summary>
	public bool isInside (Vector2 p) {
		bool inside = false;
		foreach (Path64 path in result) {
			if (contains(path, p)) {
				inside = !inside;
			}
		}
		return inside;
	}
}
