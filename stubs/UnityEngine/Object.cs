// Stand-in for the Unity engine's scene objects (Object, GameObject, Component, Transform), so
// that the game's scripts run on plain .NET. Only the members that src/ and the host call.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		// set when its scene is unloaded; a destroyed object compares equal to null, as in Unity
		internal bool _destroyed;

		public virtual string name { get; set; }

		// places a copy of a GameObject and its whole hierarchy in the scene
		public static Object Instantiate(Object original)
		{
			GameObject copy = ((GameObject) original).Copy(null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Engine.Keep((GameObject) target);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aIsNull = a is null || a._destroyed;
			bool bIsNull = b is null || b._destroyed;
			return (aIsNull || bIsNull) ? aIsNull && bIsNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return base.Equals(other);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}

	public class GameObject : Object
	{
		private bool _activeSelf = true;
		internal List<Component> _components = new List<Component>();

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			Engine.AddRoot(this);
		}

		public bool activeSelf { get { return _activeSelf; } }

		public bool activeInHierarchy
		{
			get { return _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			_activeSelf = value;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in _components)
			{
				if (component is T found)
				{
					return found;
				}
			}
			return null;
		}

		// itself and its active descendants
		public T GetComponentInChildren<T>() where T : Component
		{
			foreach (GameObject gameObject in ActiveTree())
			{
				T found = gameObject.GetComponent<T>();
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			_components.Add(component);
			if (component is MonoBehaviour behaviour)
			{
				Engine.Call(behaviour, "Awake");
			}
			return component;
		}

		// finds only active objects of the scene
		public static GameObject Find(string name)
		{
			foreach (GameObject gameObject in Engine.SceneObjects())
			{
				if (gameObject.name == name)
				{
					return gameObject;
				}
			}
			return null;
		}

		// this object and its descendants, depth first, leaving out inactive branches
		internal IEnumerable<GameObject> ActiveTree()
		{
			if (!_activeSelf)
			{
				yield break;
			}
			yield return this;
			foreach (Transform child in transform._children.ToArray())
			{
				foreach (GameObject gameObject in child.gameObject.ActiveTree())
				{
					yield return gameObject;
				}
			}
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy._activeSelf = _activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.rotation = transform.rotation;
			copy.transform.localScale = transform.localScale;
			foreach (Transform child in transform._children)
			{
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}

		internal void Destroy()
		{
			foreach (Transform child in transform._children)
			{
				child.gameObject.Destroy();
			}
			foreach (Component component in _components)
			{
				if (component is MonoBehaviour behaviour)
				{
					Engine.Call(behaviour, "OnDestroy");
				}
				component._destroyed = true;
			}
			transform._destroyed = true;
			_destroyed = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	// positions add up through parents; rotation and scale are kept as they are set
	public class Transform : Component, IEnumerable
	{
		private Transform _parent;
		internal List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; } = new Quaternion(0f, 0f, 0f, 1f);
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		// keeps the world position
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 worldPosition = position;
				if (_parent == null)
				{
					Engine.RemoveRoot(gameObject);
				}
				else
				{
					_parent._children.Remove(this);
				}
				_parent = value;
				if (_parent == null)
				{
					Engine.AddRoot(gameObject);
				}
				else
				{
					_parent._children.Add(this);
				}
				position = worldPosition;
			}
		}

		// the direct children, inactive ones too
		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}
	}
}
