// Engine stand-in: objects, game objects, components, the transform hierarchy and cloning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static Object Live (Object o) { return ReferenceEquals(o, null) || o.destroyed ? null : o; }
		public static bool operator == (Object a, Object b) { return ReferenceEquals(Live(a), Live(b)); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return Live(o) != null; }
		public override bool Equals (object o) { return this == (o as Object); }
		public override int GetHashCode () { return base.GetHashCode(); }
		public override string ToString () { return name + " (" + GetType().FullName + ")"; }

		// Clones the whole hierarchy of the object; references into it point to the clones.
		public static Object Instantiate (Object original)
		{
			// Only GameObjects and components can be cloned here: any other Object fails the cast
			// and throws, whereas Unity's Instantiate also clones assets such as materials.
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Clone(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
			Host.WakeTree(copy);
			return map[original];
		}

		static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.Attach(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1))
				map[c] = copy.AddRaw(c.GetType());
			foreach (Transform child in source.transform.children)
				Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		static bool Storable (Type t)
		{
			if (t.IsArray)
				return Storable(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && Storable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t != typeof(object);
		}

		static void CopyFields (object from, object to, Type type, Dictionary<Object, Object> map)
		{
			for (Type t = type; t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Storable(f.FieldType))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue (object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (!ReferenceEquals(o, null))
				return map.TryGetValue(o, out Object clone) ? clone : o;
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (v is Array a) {
				var r = (Array)a.Clone();
				for (int i = 0; i < r.Length; i++)
					r.SetValue(CopyValue(r.GetValue(i), map), i);
				return r;
			}
			if (v is IList list) {
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list)
					r.Add(CopyValue(e, map));
				return r;
			}
			object copy = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, copy, v.GetType(), map);
			return copy;
		}

		public static void Destroy (Object obj) { Host.doomed.Add(obj); }
		public static void DestroyObject (Object obj) { Host.doomed.Add(obj); }

		public static void DestroyImmediate (Object obj)
		{
			if (obj.destroyed)
				return;
			if (obj is GameObject g) {
				g.transform.Attach(null);
				Kill(g);
				Host.objects.RemoveAll(o => o.destroyed);
			} else {
				// Destroying a Transform is not refused in this stub: it is marked destroyed and
				// taken out of the list, whose first entry the transform property reads. Unity
				// does not allow a Transform to be destroyed.
				obj.destroyed = true;
				(obj as Component)?.gameObject.components.Remove((Component)obj);
			}
		}

		static void Kill (GameObject g)
		{
			foreach (Transform child in g.transform.children.ToArray())
				Kill(child.gameObject);
			foreach (Component c in g.components)
				c.destroyed = true;
			g.destroyed = true;
		}

		public static void DontDestroyOnLoad (Object target) { (target as GameObject ?? ((Component)target).gameObject).keep = true; }
	}

	public enum PrimitiveType { Cube = 3 }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, keep;
		public int layer;
		public string tag = "Untagged";

		public GameObject () : this("New Game Object") { }
		public GameObject (string name)
		{
			this.name = name;
			components.Add(new Transform { go = this });
			Host.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (ReferenceEquals(transform.parentT, null) || transform.parentT.go.activeInHierarchy); } }

		public void SetActive (bool value)
		{
			active = value;
			if (value)
				Host.WakeTree(this);
		}

		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T> () { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T> () { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T> ()
		{
			var list = new List<T>();
			if (activeInHierarchy)
				Collect(list);
			return list.ToArray();
		}

		void Collect<T> (List<T> list)
		{
			list.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children)
				if (child.go.active)
					child.go.Collect(list);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent (string className)
		{
			return AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null));
		}

		Component AddComponent (Type type)
		{
			Component c = AddRaw(type);
			if (c is TextMesh && GetComponent<MeshRenderer>() == null)
				AddRaw(typeof(MeshRenderer));
			if (!Host.loading && c is MonoBehaviour b)
				Host.Wake(b);
			return c;
		}

		internal Component AddRaw (Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			return c;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }

		/// <summary>
		/// Only the exact name is matched in this stub, so a name holding '/' finds nothing, while
		/// Unity's GameObject.Find treats '/' as a path through the hierarchy.
		/// </summary>
		public static GameObject Find (string name) { return Host.objects.Find(g => g.name == name && g.activeInHierarchy); }

		public static GameObject CreatePrimitive (PrimitiveType type)
		{
			var g = new GameObject(type.ToString());
			// The cube gets an empty Mesh, a new Material and a MeshCollider in this stub, whereas
			// Unity's cube primitive has a cube mesh, the default material and a BoxCollider.
			g.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			g.AddComponent<MeshRenderer>().sharedMaterial = new Material();
			g.AddComponent<MeshCollider>();
			return g;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T> () { return go.GetComponent<T>(); }
		public T[] GetComponents<T> () { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> () { return go.GetComponentsInChildren<T>(); }
		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.camera; } }
		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
	}

	public sealed class Transform : Component
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal void Attach (Transform p)
		{
			if (ReferenceEquals(p, parentT))
				return;
			if (!ReferenceEquals(parentT, null))
				parentT.children.Remove(this);
			parentT = p;
			if (!ReferenceEquals(p, null))
				p.children.Add(this);
		}

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				Attach(value);
				position = p;
				rotation = r;
				localScale = parentT == null ? s : Div(s, parentT.lossyScale);
			}
		}

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 up {
			get { return rotation * Vector3.up; }
			// Only a rotation about z is set, from the x and y of the value, so z is ignored;
			// Unity's setter uses the full rotation from Vector3.up to the value.
			set { rotation = Quaternion.Euler(0, 0, Mathf.Atan2(value.y, value.x) * Mathf.Rad2Deg - 90); }
		}

		public Vector3 TransformPoint (Vector3 p)
		{
			p = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentT == null ? p : parentT.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			if (parentT != null)
				p = parentT.InverseTransformPoint(p);
			return Div(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
		}

		static Vector3 Div (Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public void Translate (Vector3 translation) { position += rotation * translation; }
		public void Translate (float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) == null)
					return null;
			return t;
		}

		public Transform FindChild (string path) { return Find(path); }
		public Transform GetChild (int index) { return children[index]; }
		public int childCount { get { return children.Count; } }
	}
}
