using System.Linq;
using EscapeSystem;
using UI;
using UnityEngine;
using UnityEngine.Events;

namespace Example.Scenes
{
	/// <summary>
	/// What every stage scene holds, for the Stage02 … Stage08 loaders:
	///   T StageUI.Create&lt;T&gt;()     the stage manager T (object "Stage") filled, with its StageBehavior, the common sounds
	///       and text; the UIManager with toolbar (location label; bottombar buttons backbutton, leftarrow, rightarrow,
	///       upclose, bgupclose), the item boxes item1 … item8 (under the ItemManager, inside the toolbar), the text
	///       window (tap textwindow); the UpScreenManager, BgObjManager, CameraController (bg and up cameras), clear screen.
	///   Transform[] StageUI.Rooms(m, names)   the rooms (children of the BgObjManager, the first shown); set the arrows with
	///       m.GetBgObj.GetBgData(room).isbackhide / isleftarrowhide / isrightarrowhide
	///   BgObjEvent StageUI.Obj(parent, name, down = null, eventtag = name)   a tappable room object (2D collider)
	///   UpObj StageUI.Up(m, uptag)   a close-up (under the UpScreenManager, hidden)
	///   UpObjEvent StageUI.UpEvent(up, name, down = null, eventtag = name)   a tappable object in a close-up
	///   StageUI.Sprites(m, names)    item sprite names the item boxes can show (ItemGet's first argument)
	///   UINingu StageUI.Ningu(m)     the ninja-tool bar (button "scrollbutton", tools named as UINingu.Index)
	/// </summary>
	public static class StageUI
	{
		public static T Create<T>() where T : BaseGameManager
		{
			Build.Sounds("btn", "btn_close", "btn_move", "up", "get", "item_select", "item_up", "text_close", "scroll", "lock_btn", "door", "drawer", "shelf_box_open");
			Build.Sound("bgm", 120f);
			var m = Build.Add<T>("Stage");
			Build.Add<StageBehavior>("StageBehavior", m.transform);
			Build.Set(m.GetComponentInChildren<StageBehavior>(true), "movecolor", new Color(0f, 0f, 0f, 1f));
			var ui = m.GetUIManager;
			var toolbar = ui.ToolBar;
			var bottombar = toolbar.Bottombar;
			foreach (var b in new[] { bottombar.back, bottombar.LeftArrow, bottombar.RightArrow, bottombar.UpClose, bottombar.BgUpClose })
				Build.Button(b.gameObject, b.OnClick);
			bottombar.UpClose.IsActive = false;
			m.GetItem.transform.SetParent(toolbar.transform, false);
			var atlas = Build.Add<UIAtlas>("atlas", m.GetItem.transform);
			for (int i = 1; i <= 8; i++)
			{
				var box = Build.Add<ItemBox>("item" + i, m.GetItem.transform);
				var sprite = Build.Get<UISprite>(box, "item");
				Build.Set(sprite, "atlas", atlas);
				sprite.enabled = false;
				Build.Button(box.gameObject, box.OnItem);
			}
			var window = ui.TextWindow;
			Build.Set(window, "data", Build.Text);
			Build.Button(window.gameObject, window.Next);
			var cameras = m.GetCameraCon;
			cameras.GetUpCamera.gameObject.AddComponent<Camera>();
			cameras.GetBgCamera.gameObject.AddComponent<Camera>();
			Build.Watch("clear", () => Build.Get<ClearScreen>(m, "clear").IsShow ? "shown" : "");
			return m;
		}

		public static Transform[] Rooms(BaseGameManager m, params string[] names)
		{
			var rooms = names.Select(name => Build.Obj(name, m.GetBgObj.transform)).ToArray();
			foreach (var room in rooms.Skip(1)) room.SetActive(false);
			Build.EditorInit(m.GetBgObj);
			return rooms.Select(room => room.transform).ToArray();
		}

		public static BgObjEvent Obj(Transform parent, string name, UnityAction down = null, string eventtag = null)
		{
			var o = Build.Obj(name, parent);
			o.AddComponent<BoxCollider2D>();
			var e = Build.Add<BgObjEvent>(o);
			e.eventtag = eventtag ?? name;
			if (down != null) Build.On(e, "downevent", down);
			return e;
		}

		public static UpObj Up(BaseGameManager m, string uptag)
		{
			var up = Build.Add<UpObj>(uptag, m.GetUpScreen.transform);
			up.uptag = uptag;
			up.gameObject.SetActive(false);
			return up;
		}

		public static UpObjEvent UpEvent(UpObj up, string name, UnityAction down = null, string eventtag = null)
		{
			var o = Build.Obj(name, up.transform);
			o.AddComponent<BoxCollider2D>();
			var e = Build.Add<UpObjEvent>(o);
			e.eventtag = eventtag ?? name;
			if (down != null) Build.On(e, "downevent", down);
			return e;
		}

		public static void Sprites(BaseGameManager m, params string[] names)
		{
			var atlas = m.GetItem.GetComponentInChildren<UIAtlas>(true);
			foreach (var name in names) atlas.spriteList.Add(new UISpriteData { name = name, width = 80, height = 80 });
		}

		public static UINingu Ningu(BaseGameManager m)
		{
			var o = Build.Obj("ningu", m.GetUIManager.transform);
			var anima = o.AddComponent<Animator>();
			Build.Clip(anima, "open", 0.5f, "OpenFinish");
			Build.Clip(anima, "close", 0.5f, "CloseFinish");
			var bar = Build.Add<UINingu>(o);
			var tools = Build.List<DragDropNingu>(bar, "items", System.Enum.GetNames(typeof(UINingu.Index)));
			for (int i = 0; i < tools.Length; i++)
			{
				Build.Set(tools[i], "index", i);
				Build.Get<UI2DSprite>(tools[i], "self").gameObject.SetActive(false);
				Build.Get<UI2DSprite>(tools[i], "move_sprite").enabled = false;
				Build.Button(tools[i].gameObject, "OnItemClick");
			}
			Build.Button("scrollbutton", o.transform, bar.OnScroll);
			return bar;
		}
	}
}
