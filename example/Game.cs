using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using EscapeSystem;
using UI;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// The host: registers one loader per scene, runs the player's commands and prints what the player would see.
	/// Commands: tap NAME, wait SECONDS, drag NAME TARGET, load SCENE, look, show. NAME#N is the N-th object of that name.
	/// </summary>
	public class Game
	{
		readonly Action<string> output;
		readonly Dictionary<string, string> shown = new Dictionary<string, string>();
		int loads, shownloads = -1;

		/// <summary>Every line printed so far.</summary>
		public readonly List<string> Lines = new List<string>();

		public Game(string datafolder, TextWriter output) : this(datafolder, output.WriteLine) { }

		/// <summary>A clean engine; saved progress lives in datafolder (null: $KATYOHUGETSU_DATA or the default).</summary>
		public Game(string datafolder, Action<string> output)
		{
			this.output = output;
			if (datafolder != null) Application.persistentDataPath = datafolder;
			Host.Reset();
			Host.Output = Print;
			foreach (var t in typeof(Game).Assembly.GetTypes())
				if (t.Namespace == "Example.Scenes" && t.Name.EndsWith("Scene") && t.GetMethod("Load", BindingFlags.Static | BindingFlags.Public) is MethodInfo m)
					Register(t.Name.Substring(0, t.Name.Length - 5), (Action)m.CreateDelegate(typeof(Action)));
		}

		/// <summary>Registers a scene loader (the Example.Scenes ones are registered already).</summary>
		public void Register(string scene, Action loader)
		{
			Host.RegisterScene(scene, () =>
			{
				var before = new HashSet<GameObject>(Host.Objects);
				loads++;
				Build.watches.Clear();
				Build.inited.Clear();
				loader();
				var roots = Host.Objects.Where(o => !before.Contains(o) && o.transform.parent == null).ToArray();
				foreach (var c in roots.SelectMany(o => o.GetComponentsInChildren<Component>(true)).ToArray())
					if (!Build.inited.Contains(c)) Build.EditorInit(c);
				// Every collider gets a place of its own (parents first), so a point (a drag's drop) finds one object.
				int spot = 0;
				foreach (var c in roots.SelectMany(o => o.GetComponentsInChildren<Collider2D>(true)).ToArray())
					c.transform.position = new Vector3(10 * ++spot, 0, c.transform.position.z);
			});
		}

		void Print(string line)
		{
			Lines.Add(line);
			output?.Invoke(line);
		}

		/// <summary>Loads the scene, runs its first frame and prints its first screen.</summary>
		public List<string> Load(string scene) { return Run("load " + scene); }

		/// <summary>Runs one command; returns the lines it printed.</summary>
		public List<string> Run(string command)
		{
			int from = Lines.Count;
			string[] w = command.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			switch (w.Length > 0 ? w[0] : "")
			{
				case "": break;
				case "load" when w.Length == 2: UnityEngine.SceneManagement.SceneManager.LoadScene(w[1]); Host.Frame(); break;
				case "tap" when w.Length == 2: if (Find(w[1]) is GameObject go) { Tap(go); Host.Frame(); } else Print("no object " + w[1]); break;
				case "wait" when w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s): Host.Run(s); break;
				case "drag" when w.Length == 3: Drag(w[1], w[2]); break;
				case "look": Print("tappable: " + string.Join(" ", Names(Tappable()))); break;
				case "show": shown.Clear(); break;
				default: Print("commands: tap NAME, wait SECONDS, drag NAME TARGET, load SCENE, look, show"); break;
			}
			Show();
			return Lines.GetRange(from, Lines.Count - from);
		}

		/// <summary>The active object of that name (else any); NAME#N the N-th of that name, counted from 1.</summary>
		public GameObject Find(string name)
		{
			int hash = name.LastIndexOf('#');
			if (hash <= 0 || !int.TryParse(name.Substring(hash + 1), out int n)) return Host.Find(name);
			string baseName = name.Substring(0, hash);
			var all = Host.Objects.Where(o => o.name == baseName).OrderBy(o => !o.activeInHierarchy).ToArray();
			return n >= 1 && n <= all.Length ? all[n - 1] : null;
		}

		/// <summary>Names as `tap` takes them: NAME#N where several objects share a name.</summary>
		IEnumerable<string> Names(IEnumerable<GameObject> objects)
		{
			foreach (var o in objects)
			{
				var same = Host.Objects.Where(x => x.name == o.name).OrderBy(x => !x.activeInHierarchy).ToList();
				yield return same.Count > 1 ? o.name + "#" + (same.IndexOf(o) + 1) : o.name;
			}
		}

		/// <summary>The first component of that type in the scene.</summary>
		public T Find<T>() { return Host.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null); }

		/// <summary>A room or close-up object goes through the game's own touch; a button runs its click while it takes input.</summary>
		void Tap(GameObject go)
		{
			if (go.GetComponent<IObjEvent>() != null) { Find<BaseGameManager>()?.GetCameraCon.Touch(go); return; }
			var click = go.GetComponent<Click>();
			if (click == null) Print("nothing to tap on " + go.name);
			else if (TakesInput(go)) click.Invoke();
		}

		static bool TakesInput(GameObject go)
		{
			var click = go.GetComponent<Click>();
			var coll = go.GetComponent<Collider2D>();
			var button = go.GetComponent<UIButtonObj>();
			return Visible(go) && click != null && click.enabled && (coll == null || coll.enabled) && (button == null || button.enabled);
		}

		/// <summary>Shown to the player: active, and not a closed text window or a ninja tool not yet got.</summary>
		static bool Visible(GameObject go)
		{
			var window = go.GetComponent<UITextWindow>();
			var tool = go.GetComponent<DragDropNingu>();
			return go.activeInHierarchy && (window == null || window.IsActive) && (tool == null || tool.IsActive);
		}

		/// <summary>What a tap reaches now: a room or close-up object by the game's own touch rule, else a button taking input.</summary>
		IEnumerable<GameObject> Tappable()
		{
			var camera = Find<BaseGameManager>()?.GetCameraCon;
			return Host.Objects.Where(o => o.GetComponent<IObjEvent>() != null ? camera != null && camera.IsTouch(o) : TakesInput(o));
		}

		/// <summary>The ninja-tool drag: pick the tool up, move it over the target (as seen through the cameras), release it there.</summary>
		void Drag(string name, string targetname)
		{
			GameObject go = Find(name), target = Find(targetname);
			if (go == null || target == null) { Print("no object " + (go == null ? name : targetname)); return; }
			var item = go.GetComponent<UIDragDropItem>();
			var tool = item as DragDropNingu;
			if (item == null || !Visible(go)) { Print("nothing to drag on " + name); return; }
			// As NGUI does, the item's own collider is off while it is dragged.
			var colls = go.GetComponentsInChildren<Collider2D>(true).Where(c => c.enabled).ToArray();
			foreach (var c in colls) c.enabled = false;
			item.StartDragging();
			Host.Frame();
			var bar = tool != null ? Build.Get<UINingu>(tool, "manager") : null;
			Camera ui = bar != null ? Build.Get<Camera>(bar, "uicamera") : null, bg = bar != null ? Build.Get<Camera>(bar, "bgcamera") : null;
			Vector3 p = target.transform.position;
			go.transform.position = ui != null && bg != null ? ui.ViewportToWorldPoint(bg.WorldToViewportPoint(p)) : p;
			item.DragMove(new Vector2(0, 0));
			Host.Frame();
			item.Drop(target);
			foreach (var c in colls) c.enabled = true;
			Host.Frame();
		}

		/// <summary>Prints the lines of what the player sees that changed since the last print (all of them after a scene load).</summary>
		void Show()
		{
			if (shownloads != loads) { shown.Clear(); shownloads = loads; }
			foreach (var (key, value) in Screen())
			{
				shown.TryGetValue(key, out string before);
				if ((before ?? "") == value) continue;
				shown[key] = value;
				Print(key + ": " + (value == "" ? "-" : value));
			}
		}

		IEnumerable<(string, string)> Screen()
		{
			yield return ("fade", CameraFade.IsActive ? "fading" : CameraFade.Alpha >= 1 ? "black" : "");
			var manager = Find<BaseGameManager>();
			if (manager != null && manager.GetBgObj != null)
			{
				var bg = manager.GetBgObj;
				yield return ("room", bg.GetBgTag + (bg.IsBgUp ? " > " + bg.GetBgUpTag : ""));
				yield return ("location", manager.GetUIManager.ToolBar.Location ?? "");
				yield return ("closeup", manager.GetUpScreen.IsUp ? manager.GetUpScreen.GetUpScreenName : "");
				var boxes = manager.GetItem.GetComponentsInChildren<ItemBox>(true).Where(b => b.IsItem).Select(b => b.ItemUpobjTag);
				yield return ("items", string.Join(" ", boxes));
				yield return ("selected", manager.GetItem.SelectedItem);
			}
			var bar = Find<UINingu>();
			if (bar != null && bar.gameObject.activeInHierarchy)
			{
				var tools = bar.GetComponentsInChildren<DragDropNingu>(true).Where(d => d.IsActive).Select(d => d.name);
				yield return ("ninja tools", (bar.IsOpen ? "open: " : "closed: ") + string.Join(" ", tools));
			}
			var text = Find<UITextWindow>();
			if (text != null) yield return ("text", text.IsActive ? text.Text : "");
			foreach (var a in Host.Objects.Select(o => o.GetComponent<Animator>()).Where(a => a != null && a.CurrentState != null))
				yield return ("anim " + a.name, a.CurrentState);
			foreach (var (key, value) in Build.watches) yield return (key, value() ?? "");
			yield return ("buttons", string.Join(" ", Names(Host.Objects.Where(o => o.GetComponent<Click>() != null && o.GetComponent<UITextWindow>() == null && Visible(o)))));
		}
	}
}
