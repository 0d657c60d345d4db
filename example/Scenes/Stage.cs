using System;
using System.Linq;
using EscapeSystem;
using UI;
using UnityEngine;
using UnityEngine.Events;

namespace Example.Scenes
{
	/// <summary>
	/// What every stage scene holds, for the StageNN loaders:
	///   var s = Stage.Make&lt;Stage0N&gt;()   the manager (object "Stage0N", its other fields filled by Build.Fill for the
	///       loader to Build.Set), fadetime 1 with the clear fade, StageBehavior under it, the common sounds; the UI:
	///       toolbar (location, bottombar backbutton/leftarrow/rightarrow/upclose/bgupclose wired to OnClick), the item
	///       boxes item1 … item8 (the ItemManager "inventory" under the toolbar), textwindow (tap: Next), ningu (UINingu:
	///       scroll button "scrollbutton", tools named as UINingu.Index under its grid), locationbar, charabutton
	///       (UICharaSwitchButton); the UpScreenManager, BgObjManager, cameras (Camera on upcamera and bgcamera), clear.
	///   GameObject s.Room(tag)      a room (child of the BgObjManager, named by its tag; the first one added is shown),
	///       back/arrows as StageBehavior moves: back where MoveBgBack goes back, left from 中庭南 only, never right
	///   BgObjEvent s.Obj(parent, name, down = null)   a room object (eventtag = name); with down, a BoxCollider2D and
	///       its down event wired. A background close-up panel is such an object under a room, eventtag = its tag, hidden.
	///   UpObj s.Up(uptag, item = false)      a close-up (hidden, under the UpScreenManager); item: an item's close-up
	///   UpObjEvent s.UpEvent(up, name, down = null)   an object in a close-up, as Obj
	///   s.Pictures(names)           item pictures: atlas sprites the item boxes show (ItemGet's first argument)
	///   Animator s.Anima(go, state, seconds, end = null)   a clip; at its end its OnEvent reaches end (AddEventDelegate)
	/// </summary>
	public class Stage
	{
		/// <summary>The rooms StageBehavior.MoveBgBack leaves by the back button, and the one its left arrow leaves.</summary>
		static readonly string[] backrooms = { StageConstans.BG3, StageConstans.BG4, StageConstans.BG5, StageConstans.BG6, StageConstans.BG7, StageConstans.BG8 };
		const string leftroom = StageConstans.BG2;

		public readonly BaseGameManager Manager;
		public readonly StageBehavior Behavior;
		readonly UIAtlas atlas;

		public static Stage Make<T>() where T : BaseGameManager { return new Stage(Build.Add<T>(typeof(T).Name)); }

		Stage(BaseGameManager m)
		{
			Manager = m;
			Build.Sounds("btn", "btn_close", "up", "get", "item_select", "text_close", "scroll", "lock_btn", "lock_open", "door", "drawer", "shelf_box_open");
			Build.Sound("btn_move", 0.25f);
			Build.Sound("bgm", 120f);
			Build.Set(m, "fadetime", 1f);
			Build.Set(m, "clearanima", true);
			Behavior = Build.Add<StageBehavior>("StageBehavior", m.transform);
			Build.Set(Behavior, "movecolor", new Color(0, 0, 0, 1));
			var ui = m.GetUIManager;
			var bar = ui.ToolBar.Bottombar;
			foreach (var b in new[] { bar.back, bar.LeftArrow, bar.RightArrow, bar.UpClose, bar.BgUpClose })
				Build.Button(b.gameObject, b.OnClick);
			bar.UpClose.IsActive = false;
			var items = Build.Add<ItemManager>("inventory", ui.ToolBar.transform);
			Build.Set(m, "itemmanager", items);
			atlas = Build.Add<UIAtlas>("atlas", items.transform);
			for (int i = 1; i <= 8; i++)
			{
				var box = Build.Add<ItemBox>("item" + i, items.transform);
				var picture = Build.Get<UISprite>(box, "item");
				Build.Set(picture, "atlas", atlas);
				picture.enabled = false;
				Build.Button(box.gameObject, box.OnItem);
			}
			Build.Set(ui.TextWindow, "data", Build.Text);
			Build.Button(ui.TextWindow.gameObject, ui.TextWindow.Next);
			Ningu(ui.transform);
			var location = Build.Get<UILabel>(Build.Add<LocationBar>("locationbar", ui.transform), "label");
			Build.Watch("location bar", () => location.text);
			var chara = Build.Add<UICharaSwitchButton>("charabutton", ui.transform);
			var slider = Build.Get<TweenPosition>(chara, "sliderbutton");
			slider.enabled = false;
			EventDelegate.Add(slider.onFinished, chara.SliderTweenFinish);
			Build.Button(chara.gameObject, chara.OnSwitch);
			m.GetCameraCon.GetUpCamera.gameObject.AddComponent<Camera>();
			m.GetCameraCon.GetBgCamera.gameObject.AddComponent<Camera>();
			var clear = Build.Get<ClearScreen>(m, "clear");
			Build.Watch("clear", () => clear.IsShow ? "shown" : "");
		}

		static void Ningu(Transform ui)
		{
			var go = Build.Obj("ningu", ui);
			var anima = go.AddComponent<Animator>();
			Build.Clip(anima, "open", 0.5f, "OpenFinish");
			Build.Clip(anima, "close", 0.5f, "CloseFinish");
			var bar = Build.Add<UINingu>(go);
			var grid = Build.Get<UIGrid>(bar, "grid");
			var tools = Build.List<DragDropNingu>(bar, "items", Enum.GetNames(typeof(UINingu.Index)));
			for (int i = 0; i < tools.Length; i++)
			{
				tools[i].transform.SetParent(grid.transform, false);
				Build.Set(tools[i], "index", i);
				Build.Get<UI2DSprite>(tools[i], "self").gameObject.SetActive(false);
				Build.Get<UI2DSprite>(tools[i], "move_sprite").enabled = false;
				Build.Get<UI2DSprite>(tools[i], "notuse").enabled = false;
			}
			Build.Button("scrollbutton", go.transform, bar.OnScroll);
		}

		public GameObject Room(string tag)
		{
			var bg = Manager.GetBgObj;
			var room = Build.Obj(tag, bg.transform);
			room.SetActive(bg.transform.childCount == 1);
			Build.EditorInit(bg);
			foreach (var data in bg.bgdatas)
			{
				data.isbackhide = !backrooms.Contains(data.bgtag);
				data.isleftarrowhide = data.bgtag != leftroom;
				data.isrightarrowhide = true;
			}
			return room;
		}

		public BgObjEvent Obj(GameObject parent, string name, UnityAction down = null)
		{
			var e = Event<BgObjEvent>(parent.transform, name, down);
			e.eventtag = name;
			return e;
		}

		public UpObj Up(string uptag, bool item = false)
		{
			var up = Build.Add<UpObj>(uptag, Manager.GetUpScreen.transform);
			up.uptag = uptag;
			if (item) up.uptype = UpObj.UpObjType.Item;
			up.gameObject.SetActive(false);
			return up;
		}

		public UpObjEvent UpEvent(UpObj up, string name, UnityAction down = null)
		{
			var e = Event<UpObjEvent>(up.transform, name, down);
			e.eventtag = name;
			// Its own animator and AddEventDelegate, as EdiotrInit and SetAnimationEvent look them up.
			Build.Set(e, "addevent", null);
			return e;
		}

		static T Event<T>(Transform parent, string name, UnityAction down) where T : Component
		{
			var go = Build.Obj(name, parent);
			if (down != null) go.AddComponent<BoxCollider2D>();
			var e = Build.Add<T>(go);
			Build.Set(e, "anima", null);
			if (down != null) Build.On(e, "downevent", down);
			return e;
		}

		public void Pictures(params string[] names)
		{
			foreach (var name in names) atlas.spriteList.Add(new UISpriteData { name = name, width = 80, height = 80 });
		}

		public Animator Anima(GameObject go, string state, float seconds, UnityAction end = null)
		{
			var anima = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
			Build.Clip(anima, state, seconds, end == null ? new string[0] : new[] { "OnEvent" });
			if (end != null) Build.On(go.GetComponent<AddEventDelegate>() ?? Build.Add<AddEventDelegate>(go), "events", end);
			return anima;
		}
	}
}
