using UnityEngine;

/// <summary>
/// The body of a field, hole, acid or captured part: a mesh over the ring of its initialPath.
/// </summary>
public class FieldController : MonoBehaviour {

	public PathOfNodes initialPath;
	Mesh mesh;

	/// <summary>
	/// The area inside the outline.
	/// </summary>
	public float Square {
		get {
			Vector3[] v = mesh.vertices;
			float s = 0;
			for (int i = 0, j = v.Length - 1; i < v.Length; j = i++) {
				s += v[j].x * v[i].y - v[i].x * v[j].y;
			}
			return Mathf.Abs(s) * 0.5f;
		}
	}

	public void init () {
		mesh = new Mesh();
		GetComponent<MeshFilter>().mesh = mesh;
	}

	/// <summary>
	/// The vertices are the ring's nodes in order. A body with a box (the acid) gets it fitted over
	/// the outline, so that the marker can touch it.
	/// </summary>
	public void updateFromPath () {
		Triangulator triangulator = new Triangulator();
		PathNode node = initialPath.begin;
		do {
			triangulator.AddPoint(node.transform.position);
			node = node.nextNode;
		} while (node != null && node != initialPath.begin);

		Vector3[] vertices = new Vector3[triangulator.getPointsCount()];
		for (int i = 0; i < vertices.Length; ++i) {
			vertices[i] = triangulator.getPointAt(i);
		}
		mesh.vertices = vertices;
		mesh.triangles = triangulator.Triangulate();
		mesh.RecalculateBounds();

		BoxCollider2D box = GetComponent<BoxCollider2D>();
		if (box != null) {
			box.center = mesh.bounds.center;
			box.size = mesh.bounds.size;
		}
	}
}
