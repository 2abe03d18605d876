// A plain stand-in of the Unity engine (UnityEngine.dll): only what the project's scripts call.
// Objects, GameObjects and their components, MonoBehaviour messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		public string name = string.Empty;
		public HideFlags hideFlags;
		internal bool destroyed;

		public static void Destroy(Object obj, float t = 0.0f)
		{
			// Here t is ignored: the object always goes into the queue the frame loop empties at
			// the end of the current Step, whereas Unity waits t seconds before destroying it.
			if ((object)obj != null) PlayerLoop.destroyQueue.Add(obj);
		}

		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
		{
			if ((object)obj != null) obj.OnDestroyObject();
		}

		internal virtual void OnDestroyObject()
		{
			destroyed = true;
		}

		// Unity's null: a destroyed object equals null
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed;
			bool bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return o is Object && this == (Object)o;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			// Gives only the name, whereas Unity's Object.ToString adds the type in parentheses
			// after the name.
			return name;
		}
	}

	public enum HideFlags
	{
		HideInHierarchy = 1,
		HideAndDontSave = 61
	}

	public sealed partial class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal readonly List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			PlayerLoop.objects.Add(this);
			AddComponent<Transform>();
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(rc.m_Type) == null) AddComponent(rc.m_Type);
			}
			if (c is MonoBehaviour) {
				PlayerLoop.behaviours.Add((MonoBehaviour)c);
				((MonoBehaviour)c).SendMessageInternal("Awake");
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (c is T && !c.destroyed) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) {
				if (c is T && !c.destroyed) list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(transform, list);
			return list.ToArray();
		}

		private static void Collect<T>(Transform t, List<T> list)
		{
			list.AddRange(t.gameObject.GetComponents<T>());
			foreach (Transform child in t) Collect(child, list);
		}

		public void SendMessage(string methodName)
		{
			// A message that no script receives silently does nothing here, whereas Unity's
			// SendMessage logs an error by default.
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour) ((MonoBehaviour)c).SendMessageInternal(methodName);
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in PlayerLoop.objects) {
				// Matches the exact name only, whereas Unity's Find also accepts a path with
				// slashes.
				if (go.name == name && !go.destroyed) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in PlayerLoop.objects) {
				// Any tag string is accepted here, and an undefined one just gives an empty array,
				// whereas Unity throws.
				if (go.tag == tag && !go.destroyed) list.Add(go);
			}
			return list.ToArray();
		}

		internal override void OnDestroyObject()
		{
			if (destroyed) return;
			foreach (Transform child in transform) child.gameObject.OnDestroyObject();
			if (transform.parent != null) transform.parent.children.Remove(transform);
			foreach (Component c in components.ToArray()) c.OnDestroyObject();
			destroyed = true;
			PlayerLoop.objects.Remove(this);
		}
	}

	public partial class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObject.GetComponentsInChildren<T>();
		}

		internal override void OnDestroyObject()
		{
			if (destroyed) return;
			// Only OnDestroy is sent here, whereas Unity first sends OnDisable to an enabled
			// behaviour; setting enabled here sends neither OnEnable nor OnDisable.
			if (this is MonoBehaviour) {
				((MonoBehaviour)this).SendMessageInternal("OnDestroy");
				((MonoBehaviour)this).StopAllCoroutines();
			}
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public partial class Behaviour : Component
	{
		public bool enabled = true;
	}

	public partial class Renderer : Component
	{
		public bool enabled = true;
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool started;
		private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		// calls a message (Awake, Start, Update, OnGUI, ...) if the script has it
		internal void SendMessageInternal(string message)
		{
			MethodInfo m;
			string key = GetType().FullName + ":" + message;
			if (!messages.TryGetValue(key, out m)) {
				for (Type t = GetType(); t != null && m == null; t = t.BaseType) {
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[key] = m;
			}
			if (m == null) return;
			try {
				object r = m.Invoke(this, null);
				if (r is IEnumerator) StartCoroutine((IEnumerator)r);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
			}
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine(this, routine);
			PlayerLoop.coroutines.Add(co);
			co.MoveNext();
			return co;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null) routine.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in PlayerLoop.coroutines) {
				if (co.owner == this) co.done = true;
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// a running coroutine; the frame loop resumes it when what it yielded is over
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int lastFrame;
		private object waitingFor;
		private float resumeTime;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// whether what it yielded is over
		internal bool Ready(bool endOfFrame)
		{
			if (waitingFor is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (waitingFor is WaitForSeconds) return Time.time >= resumeTime;
			if (waitingFor is Coroutine) return ((Coroutine)waitingFor).done;
			if (waitingFor is WWW) return ((WWW)waitingFor).isDone;
			return true;
		}

		internal void MoveNext()
		{
			if (done || owner.destroyed) {
				done = true;
				return;
			}
			bool more;
			lastFrame = Time.frameCount;
			try {
				more = routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				done = true;
				return;
			}
			waitingFor = routine.Current;
			if (waitingFor is IEnumerator) waitingFor = owner.StartCoroutine((IEnumerator)waitingFor);
			if (waitingFor is WaitForSeconds) resumeTime = Time.time + ((WaitForSeconds)waitingFor).seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type;

		public RequireComponent(Type requiredComponent)
		{
			m_Type = requiredComponent;
		}
	}

	public struct LayerMask
	{
		/// <summary>
		/// Only the built-in layers are known here: a project layer's name gives -1 and its number
		/// gives an empty string, whereas Unity returns the layer names set in the project.
		/// </summary>
		private static readonly string[] builtin = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < builtin.Length ? builtin[layer] : string.Empty;
		}

		public static int NameToLayer(string layerName)
		{
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(builtin, layerName);
		}
	}
}
