/*
 * Builds Stage08's six rooms: the entrance door with its kana dial lock, the spinning top, the
 * whetstone, the hall shelf with its colour lock, and the scroll panel with the bird toy,
 * pinwheel, leaf and sixteen-switch lock. Close-up panels come from Panel, which hides them. Each
 * lock gets its child objects in tap-index order and is then passed to the manager by member name.
 * Animators and tweens are added disabled, and Build.Watch lines report their state, along with
 * the lock readings, as strings.
 */
using System.Collections.Generic;
using System.Linq;
using EscapeSystem;
using StageExtension;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>
	/// Stage08: 玄関 (the door, the spot it moves to, its kana lock 玄関の扉のロック), 広間西 (the spinning top and its
	/// close-up 広間西の独楽), 廊下西 and 廊下南 (passages), 中庭南 (the whetstone), 広間南 (the shelf 広間南の棚 with
	/// Bg01_Shelf's drawers: the pencil on top, the remote below behind the colour lock 広間南の棚下ロック; the hanging
	/// scroll's display shelf 広間南の掛け軸のパネル: the bird toy, its pinwheel, the leaf, the 16-switch drawer lock).
	/// Close-ups: the items 鉛筆 研いだ鉛筆 リモコン 葉っぱ メモ (the memo turns over).
	/// </summary>
	public static class Stage08Scene
	{
		public static void Load()
		{
			var s = Stage.Make<global::Stage08>();
			var m = (global::Stage08)s.Manager;
			Build.Sounds("st8_scraping");
			s.Pictures("item_8_pencil_1", "item_8_pencil_2", "item_8_controller", "item_8_leaf", "item_8_notes_02", "item_8_notes");
			GameObject entrance = s.Room(StageConstans.BG8), west = s.Room(StageConstans.BG7), corridorwest = s.Room(StageConstans.BG5),
				corridor = s.Room(StageConstans.BG3), court = s.Room(StageConstans.BG2), hall = s.Room(StageConstans.BG1);
			var item = Build.Get<global::Stage08.Item>(m, "item");
			// The memo member starts null; no memo object is set here.
			Build.Set(item, "memo", null);

			// 玄関: the door slides to its target once the kana dials read its answer.
			const string doorup = "玄関の扉のロック";
			var door = s.Obj(entrance, "door", () => s.Behavior.OnBgUpShow(doorup));
			var target = s.Obj(entrance, "doortarget");
			// The spot the door moves to: three units left, scaled to 1.2.
			target.LocalPosition = new Vector3(-3, 0, 0);
			target.LocalScale = new Vector3(1.2f, 1.2f, 1);
			Build.Set(m, "door", door);
			Build.Set(m, "doortarget", target);
			// Reads, for example, "-3 x1.2" once the door sits on its target.
			Build.Watch("door", () => door.LocalPosition.x.ToString("0.#") + " x" + door.LocalScale.x.ToString("0.##"));
			var doorlock = Build.Add<Text3DLock>(Panel(s, entrance, doorup));
			var letters = new List<string> { "はなみつき", "とりやまち", "かぜびふく" };
			var texts = new List<LockBase.ObjList>();
			for (int i = 0; i < 3; i++)
			{
				int n = i;
				var dial = s.Obj(doorlock.gameObject, "dial" + (n + 1), () => doorlock.OnButtonTap(n));
				var kana = new LockBase.ObjList();
				// Adds one child per kana, named after it: dial1_は through dial1_き, in the letter
				// string's order.
				foreach (char c in letters[n]) kana.objs.Add(Build.Obj("dial" + (n + 1) + "_" + c, dial.transform));
				texts.Add(kana);
			}
			Build.Set(doorlock, "letters", letters);
			Build.Set(doorlock, "texts", texts);
			Build.Set(m, "door_lock", doorlock);
			// FindIndex gives -1 when no kana is active, and Max clamps that to 0. An untouched
			// lock therefore reads はとか, the first letter of each dial.
			Build.Watch("door lock", () => string.Concat(texts.Select((t, i) => letters[i][System.Math.Max(0, t.objs.FindIndex(o => o.activeSelf))])));

			// 広間西: the top, spun by the sharpened pencil in its close-up.
			s.Obj(west, "entrance", s.Behavior.OnBg08Move);
			const string comaup = "広間西の独楽";
			s.Obj(west, "top", () => s.Behavior.OnBgUpShow(comaup));
			var comapanel = Panel(s, west, comaup);
			var spinning = s.Obj(comapanel, "top_spinning");
			spinning.IsActive = false;
			// The Animator is added disabled; the top watch shows spinning only once it is
			// enabled.
			var coma = spinning.gameObject.AddComponent<Animator>();
			coma.enabled = false;
			Build.Set(m, "bgup_coma", s.Obj(comapanel, "top_still"));
			Build.Set(m, "comas", new BgObjEventList { spinning });
			var hole = s.Obj(comapanel, "top_hole", m.OnComa);
			// The hole is tappable, but its renderer is off, so nothing is drawn for it.
			hole.gameObject.AddComponent<SpriteRenderer>().enabled = false;
			Build.Set(m, "comapencil", hole);
			Build.Set(m, "coma_anima", coma);
			Build.Watch("top", () => coma.enabled ? "spinning" : "");

			s.Obj(corridorwest, "hall_west", s.Behavior.OnBg07Move);
			s.Obj(corridor, "corridor_west", s.Behavior.OnBg05Move);

			// 中庭南: the whetstone.
			s.Obj(court, "corridor", s.Behavior.OnBg03Move);
			s.Obj(court, "whetstone", m.OnScraping);
			var scraping = s.Obj(court, "scraping");
			scraping.IsActive = false;
			Build.Set(m, "bgup_pencil", scraping);

			// 広間南: the shelf and its colour lock.
			s.Obj(hall, "courtyard", s.Behavior.OnBg02Move);
			const string shelfup = "広間南の棚", shelflockup = "広間南の棚下ロック", scrollup = "広間南の掛け軸のパネル";
			s.Obj(hall, "shelf", () => s.Behavior.OnBgUpShow(shelfup));
			var shelfpanel = Panel(s, hall, shelfup);
			// A new shelf component on this panel; its top and bottom are set below, and it then
			// becomes the behavior's bg01 shelf.
			var shelf = Build.Add<Bg01_Shelf>(shelfpanel);
			s.Obj(shelfpanel, "shelf_top", s.Behavior.OpenShelfTopDrawer);
			s.Obj(shelfpanel, "shelf_bottom", m.OnShelfBottom);
			GameObject top = Build.Obj("shelf_top_open", shelfpanel.transform), bottom = Build.Obj("shelf_bottom_open", shelfpanel.transform);
			top.SetActive(false);
			bottom.SetActive(false);
			Build.Set(shelf, "top", top);
			Build.Set(shelf, "bottom", bottom);
			// Points the behavior's bg01 at this shelf, so it refers to these drawers.
			Build.Set(Build.Get<object>(s.Behavior, "bg01"), "shelf", shelf);
			Build.Watch("shelf open", () => (top.activeSelf ? "top " : "") + (bottom.activeSelf ? "bottom" : ""));
			// The pencil and the remote are children of the inactive open drawers, so they stay
			// inactive until their drawer is activated.
			Build.Set(item, "pencil", s.Obj(top, "pencil", m.OnGetPencil));
			Build.Set(item, "controller", s.Obj(bottom, "controller", m.OnGetController));
			var shelflock = Build.Add<SpriteColorLock>(Panel(s, hall, shelflockup));
			var renders = new SpriteRenderList();
			for (int i = 0; i < 3; i++)
			{
				int n = i;
				renders.Add(s.Obj(shelflock.gameObject, "color" + (n + 1), () => shelflock.OnButtonTap(n)).gameObject.AddComponent<SpriteRenderer>());
			}
			// Six colours in index order: white, red, blue, yellow, green, purple.
			var colors = new List<Color> { new Color(1, 1, 1, 1), new Color(1, 0, 0, 1), new Color(0, 0, 1, 1), new Color(1, 1, 0, 1), new Color(0, 1, 0, 1), new Color(0.5f, 0, 0.5f, 1) };
			Build.Set(shelflock, "renders", renders);
			Build.Set(shelflock, "colors", colors);
			Build.Set(m, "shelf_lock", shelflock);
			// Each digit is the button colour's index in colors, for example 000 for three white
			// buttons; a colour outside the list prints -1.
			Build.Watch("shelf lock", () => string.Concat(renders.Select(r => colors.IndexOf(r.color))));

			// 広間南: the display shelf behind the hanging scroll.
			s.Obj(hall, "hanging_scroll", () => s.Behavior.OnBgUpShow(scrollup));
			var scroll = Panel(s, hall, scrollup);
			var birdtoy = s.Obj(scroll, "birdtoy", m.OnBirdToy).gameObject.AddComponent<Animator>();
			birdtoy.enabled = false;
			Build.Set(m, "birdtoy_anima", birdtoy);
			Build.Watch("bird toy", () => birdtoy.enabled ? "moving" : "");
			var pinwheel = Build.Add<TweenExtension.TweenObject>("pinwheel", scroll.transform);
			var tween = Build.Add<TweenPosition>(pinwheel.gameObject);
			// The tween targets (0, 1, 0) but starts disabled; the pinwheel watch prints the local
			// y, for example 1 once it is there.
			tween.to = new Vector3(0, 1, 0);
			tween.enabled = false;
			Build.Set(m, "kazaguruma", pinwheel);
			Build.Watch("pinwheel", () => pinwheel.transform.localPosition.y.ToString("0.#"));
			var leaf = s.Obj(scroll, "leaf");
			Build.Set(item, "leaf", leaf);
			Build.Set(m, "leaf_anima", s.Anima(leaf.gameObject, "down", 1f, m.LeafAnimaFinish));
			var drawerlock = Build.Add<ToggleLock>(scroll);
			var ons = new List<GameObject>();
			// Each of the 16 switches gets a hidden child named on, and tapping switch n calls
			// OnButtonTap(n). The watch prints sixteen 0/1 digits, all 0 at start.
			for (int i = 0; i < 16; i++)
			{
				int n = i;
				ons.Add(Build.Obj("on", s.Obj(scroll, "switch" + (n + 1), () => drawerlock.OnButtonTap(n)).transform));
				ons[n].SetActive(false);
			}
			Build.Set(drawerlock, "ons", ons);
			Build.Set(m, "drawer_lock", drawerlock);
			Build.Watch("drawer lock", () => string.Concat(ons.Select(o => o.activeSelf ? 1 : 0)));
			var drawers = new BgObjEventList { s.Obj(scroll, "drawer_closed"), s.Obj(scroll, "drawer_open") };
			// Drawer.On is cast to an index into the pair. That entry starts hidden, and the
			// drawer watch reports open once it is active.
			drawers[(int)Drawer.On].IsActive = false;
			Build.Set(m, "drawers", drawers);
			Build.Watch("drawer", () => drawers[(int)Drawer.On].IsActive ? "open" : "");

			s.Up("鉛筆", true);
			s.Up("研いだ鉛筆", true);
			s.Up("リモコン", true);
			s.Up("葉っぱ", true);
			var memo = s.Up("メモ", true);
			// Both memo faces call OnMemo; the back starts hidden.
			var memos = new UpObjEventList { s.UpEvent(memo, "memo_front", m.OnMemo), s.UpEvent(memo, "memo_back", m.OnMemo) };
			memos[1].IsActive = false;
			Build.Set(m, "memos", memos);
			// Collects the names of ItemBoxes under the item holder, inactive ones included, whose
			// ItemUpobjTag is メモ.
			Build.Watch("memo picture", () => string.Concat(m.GetItem.GetComponentsInChildren<ItemBox>(true).Where(b => b.ItemUpobjTag == "メモ").Select(b => b.ItemName)));
		}

		/// <summary>A background close-up panel of that tag in the room, hidden.</summary>
		static GameObject Panel(Stage s, GameObject room, string tag)
		{
			var panel = s.Obj(room, tag);
			panel.IsActive = false;
			// Callers hang lock parts and other children on the returned GameObject.
			return panel.gameObject;
		}
	}
}
