// Helpers for scene loaders: what a Unity scene file holds (objects, serialized fields, wired events, clips, sounds).
//
// A loader is `public static void Load()` of a class `<Scene>Scene` in namespace Example.Scenes (example/Scenes/<Scene>.cs);
// Game registers it under <Scene>. It runs while the engine loads the scene, so Awake/OnEnable come after it returns.
//   T Build.Add<T>(name, parent = null)    a new object `name` with component T, its serialized fields filled (Fill)
//   T Build.Add<T>(GameObject go)          adds T to go and fills it
//   GameObject Build.Obj(name, parent)     a new empty object
//   void Build.Fill(Component c)           as Unity deserializes: empty strings, lists, arrays, UnityEvents and
//       [Serializable] objects get instances; an empty GameObject/Transform/Component field gets the component of that
//       type on c's own object, else (for the game's own types) on the nearest parent, else a new child object named
//       after the field carrying it, filled in turn. [HideInInspector] fields are left to EdiotrInit.
//   T Build.Get<T>(object o, field) / Build.Set(object o, field, value)   a serialized field by name
//   T[] Build.List<T>(object o, field, params string[] names)   a ReorderableArray / List / array field: one new child
//       object per name (under o's object) carrying T, filled; returns them in order
//   Build.On(object o, field, UnityAction call)   wires a UnityEvent field as the scene would (persistent listener)
//   GameObject Build.Button(name, parent, UnityAction click) / Build.Button(GameObject go, click)
//       a UI button: a Click (its onClick wired) and a BoxCollider2D; `tap NAME` invokes it while both are enabled
//   GameObject Build.Button(GameObject go, string message)   the same, sending that message to go's components
//       (NGUI's OnClick); use it for objects that the game clones (NGUITools.AddChild)
//   Build.Sounds(params string[] items), Build.Sound(item, seconds)   audio items as blank placeholders (0.5 s by
//       default), and the scene's AudioController object
//   Build.Clip(Animator a, state, seconds, params string[] events)   an animation clip (events sent at its end)
//   Build.Text                             the game's text data, for a UITextWindow's `data`
//   Build.Watch(key, Func<string>)         a line `key: value` that the host prints whenever the value changes
//   After a loader returns, Game runs EdiotrInit (what the editor ran on the scene) on every component it made, except
//   those the loader ran through Build.EditorInit(c) itself, and gives every 2D collider a place of its own (x = 10, 20, …).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

namespace Example
{
	/// <summary>A scene's button (uGUI Button / NGUI UIButton): a tap invokes onClick, then sends message (as NGUI sends
	/// OnClick to the touched object; a message survives Instantiate where a listener would still call the original).</summary>
	public class Click : MonoBehaviour
	{
		public UnityEvent onClick = new UnityEvent();
		public string message;

		public void Invoke()
		{
			onClick.Invoke();
			if (!string.IsNullOrEmpty(message)) gameObject.SendMessage(message);
		}
	}

	public static class Build
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly List<(string key, Func<string> value)> watches = new List<(string, Func<string>)>();
		static readonly HashSet<GameObject> filled = new HashSet<GameObject>();
		static readonly Assembly gameassembly = typeof(BaseGameManager).Assembly;

		public static GameObject Obj(string name, Transform parent = null)
		{
			var go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component { return Add<T>(Obj(name, parent)); }

		public static T Add<T>(GameObject go) where T : Component { return (T)Add(go, typeof(T)); }

		static Component Add(GameObject go, Type type)
		{
			var c = go.AddComponent(type);
			Fill(c);
			return c;
		}

		static readonly MethodInfo getcomponent = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes);

		static Component Has(GameObject go, Type type) { return (Component)getcomponent.MakeGenericMethod(type).Invoke(go, null); }

		public static void Fill(Component c) { FillObject(c, c.gameObject, 0); }

		static void FillObject(object o, GameObject owner, int depth)
		{
			if (depth > 8) return;
			foreach (var f in SerializedFields(o.GetType()))
			{
				Type t = f.FieldType;
				object v = f.GetValue(o);
				if (f.IsDefined(typeof(HideInInspector)) || typeof(Delegate).IsAssignableFrom(t)) continue;
				if (v is UnityEngine.Object uo && uo) continue;
				if (t == typeof(string)) { if (v == null) f.SetValue(o, ""); }
				else if (t == typeof(GameObject)) f.SetValue(o, Child(f.Name, owner));
				else if (t == typeof(Transform)) f.SetValue(o, Child(f.Name, owner).transform);
				else if (typeof(Component).IsAssignableFrom(t)) f.SetValue(o, Find(owner, t) ?? (t.IsAbstract ? null : Add(Child(f.Name, owner), t)));
				else if (t.IsArray) { if (v == null) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0)); }
				else if (typeof(UnityEngine.Object).IsAssignableFrom(t) || t.IsValueType || t.IsInterface || t.IsAbstract) continue;
				else if (v == null && t.GetConstructor(Type.EmptyTypes) != null) { v = Activator.CreateInstance(t); f.SetValue(o, v); }
				if (v != null && !(v is IEnumerable) && !(v is UnityEventBase) && t.IsDefined(typeof(SerializableAttribute))) FillObject(v, owner, depth + 1);
			}
		}

		static GameObject Child(string name, GameObject owner)
		{
			var go = Obj(name, owner.transform);
			filled.Add(go);
			return go;
		}

		/// <summary>The component of that type on the object itself, else (a game type) on its nearest parent.</summary>
		static Component Find(GameObject owner, Type t)
		{
			for (Transform p = owner.transform; p != null; p = t.Assembly == gameassembly ? p.parent : null)
				if (Has(p.gameObject, t) is Component c) return c;
			return null;
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != typeof(GameObject).Assembly && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute))) yield return f;
		}

		static FieldInfo Field(object o, string field)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
				if (t.GetField(field, Fields) is FieldInfo f) return f;
			throw new ArgumentException("no field " + field + " in " + o.GetType());
		}

		public static T Get<T>(object o, string field) { return (T)Field(o, field).GetValue(o); }

		/// <summary>An object that Fill made for the field and the new value replaces is destroyed.</summary>
		public static void Set(object o, string field, object value)
		{
			var f = Field(o, field);
			var old = f.GetValue(o) as UnityEngine.Object;
			GameObject made = (old as GameObject) ?? (old as Component)?.gameObject;
			f.SetValue(o, value);
			if (made != null && filled.Remove(made) && made != ((value as GameObject) ?? (value as Component)?.gameObject)) UnityEngine.Object.Destroy(made);
		}

		public static T[] List<T>(object o, string field, params string[] names) where T : Component
		{
			var f = Field(o, field);
			var owner = o is Component c ? c.transform : null;
			var items = names.Select(n => Add<T>(n, owner)).ToArray();
			object list = f.FieldType.IsArray ? items : Activator.CreateInstance(f.FieldType);
			if (!f.FieldType.IsArray)
			{
				var add = f.FieldType.GetMethod("Add", new[] { typeof(T) });
				foreach (var item in items) add.Invoke(list, new object[] { item });
			}
			f.SetValue(o, list);
			return items;
		}

		public static void On(object o, string field, UnityAction call)
		{
			var e = Get<UnityEvent>(o, field);
			if (e == null) Set(o, field, e = new UnityEvent());
			e.AddPersistentListener(call);
		}

		public static GameObject Button(string name, Transform parent, UnityAction click) { return Button(Obj(name, parent), click); }

		public static GameObject Button(GameObject go, UnityAction click) { Button(go).onClick.AddPersistentListener(click); return go; }

		public static GameObject Button(GameObject go, string message) { Button(go).message = message; return go; }

		static Click Button(GameObject go)
		{
			if (go.GetComponent<Collider2D>() == null) go.AddComponent<BoxCollider2D>();
			return go.GetComponent<Click>() ?? go.AddComponent<Click>();
		}

		public static void Sounds(params string[] items) { foreach (var i in items) Sound(i, 0.5f); }

		/// <summary>Also puts the scene's AudioController object in, once.</summary>
		public static void Sound(string item, float seconds)
		{
			if (Host.Find("AudioController") == null) Add<AudioController>("AudioController");
			AudioController.Register(item, seconds);
		}

		public static void Clip(Animator a, string state, float seconds, params string[] events) { a.AddClip(state, seconds, events); }

		internal static readonly HashSet<Component> inited = new HashSet<Component>();

		/// <summary>Runs the component's EdiotrInit now (Game then leaves it out of its pass after the loader).</summary>
		public static void EditorInit(Component c)
		{
			inited.Add(c);
			c.GetType().GetMethod("EdiotrInit", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(c, null);
		}

		static EscapeSystem.TextDataAsset.TextDataAssetData text;

		/// <summary>The game's text data (src/Data/Text), for a UITextWindow's data field.</summary>
		public static EscapeSystem.TextDataAsset.TextDataAssetData Text
		{
			get { return text ?? (text = EscapeSystem.TextDataAsset.TextDataAssetData.Load(System.IO.Path.Combine(AppContext.BaseDirectory, "Data", "Text"))); }
		}

		public static void Watch(string key, Func<string> value) { watches.Add((key, value)); }
	}
}
