/*
 * Builds Stage02's three rooms and their close-ups at load. Tappable objects are created in their
 * rooms with callbacks on the Stage02 manager, and lock buttons are wired to their lock
 * components. The built objects and lists are then passed to the manager and its item holder by
 * member name. The two ropes and the parcel share OnUseScissors and are told apart only by the
 * index each one passes.
 */
using System.Collections.Generic;
using EscapeSystem;
using StageExtension;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>
	/// Stage02: 中庭南 (the parcel hung by a string, the hall's window from outside, the way into the corridor),
	/// 広間南 (left of 中庭南: two windows held open by ropes, the scissors, the way back out), 廊下南 (the door and its
	/// lock, the hall's windows seen from there). Close-ups: the items ハサミ 小包 箱 鍵 and the box's colour lock 箱のロック.
	/// </summary>
	public static class Stage02Scene
	{
		public static void Load()
		{
			var s = Stage.Make<global::Stage02>();
			var m = (global::Stage02)s.Manager;
			Build.Sounds("scissors");
			s.Pictures("item_2_scissors", "item_box_01", "item_box_02", "item_2_key");
			GameObject court = s.Room(StageConstans.BG2), hall = s.Room(StageConstans.BG1), corridor = s.Room(StageConstans.BG3);

			// The parcel passes index 2 to the same scissors handler that the two ropes below call
			// with 0 and 1.
			var parcel = s.Obj(court, "parcel", () => m.OnUseScissors(2));
			s.Anima(parcel.gameObject, "down", 1f, m.ParcelAnimaFinish);
			var view = Build.Obj("window_view", court.transform).AddComponent<SpriteRenderer>();
			view.enabled = false;
			s.Obj(court, "corridor", s.Behavior.OnBg03Move);

			var item = Build.Get<global::Stage02.Item>(m, "item");
			item.scissors.Add(s.Obj(hall, "scissors", m.OnGetScissors));
			Build.Set(item, "parcel", parcel);
			s.Obj(hall, "courtyard", s.Behavior.OnBg02Move);
			BgObjEventMultiList windows = new BgObjEventMultiList(), far = new BgObjEventMultiList();
			var ropes = new BgObjEventList();
			for (int i = 0; i < 2; i++)
			{
				// Copies the loop counter so each rope's lambda keeps its own index; capturing i
				// directly would leave both ropes calling with 2.
				int n = i;
				windows.Add(new BgObjEventList { s.Obj(hall, "window" + (n + 1)), s.Obj(hall, "window" + (n + 1) + "_closed") });
				far.Add(new BgObjEventList { s.Obj(corridor, "far_window" + (n + 1)), s.Obj(corridor, "far_window" + (n + 1) + "_closed") });
				// Each window is a pair, [0] open and [1] closed; only the open ones, in the hall
				// and as seen from the corridor, show at start.
				windows[n][1].IsActive = far[n][1].IsActive = false;
				ropes.Add(s.Obj(hall, "rope" + (n + 1), () => m.OnUseScissors(n)));
			}

			var door = s.Obj(corridor, "door", m.OnUseKey);
			var doorlock = Build.Obj("door_lock", door.transform);

			s.Up("ハサミ", true);
			var pack = s.Up("小包", true);
			// Index 0 is the closed parcel, the only face with a handler; the opened face starts
			// hidden.
			var parcels = new UpObjEventList { s.UpEvent(pack, "parcel_closed", m.OnParcel), s.UpEvent(pack, "parcel_opened") };
			parcels[1].IsActive = false;
			var box = s.Up("箱", true);
			var boxs = new UpObjEventList { s.UpEvent(box, "box_closed", () => s.Behavior.OnItemUpShow("箱のロック")), s.UpEvent(box, "box_opened", m.OnGetKey) };
			boxs[1].IsActive = false;
			var lockup = s.Up("箱のロック");
			var boxlock = Build.Add<SpriteColorLock>(lockup.gameObject);
			var renders = new SpriteRenderList();
			for (int i = 0; i < 3; i++)
			{
				int n = i;
				// Button n calls lock index n, and its new SpriteRenderer goes into renders in the
				// same order, so color1 is index 0.
				renders.Add(s.UpEvent(lockup, "color" + (n + 1), () => boxlock.OnButtonTap(n)).gameObject.AddComponent<SpriteRenderer>());
			}
			Build.Set(boxlock, "renders", renders);
			// Four colours in list order: white, red, blue, yellow.
			Build.Set(boxlock, "colors", new List<Color> { new Color(1, 1, 1, 1), new Color(1, 0, 0, 1), new Color(0, 0, 1, 1), new Color(1, 1, 0, 1) });
			s.Up("鍵", true);

			Build.Set(m, "windows", windows);
			Build.Set(m, "window_ropes", ropes);
			Build.Set(m, "bg_windows", far);
			Build.Set(m, "bg02_window", view);
			Build.Set(m, "parcels", parcels);
			Build.Set(m, "boxs", boxs);
			Build.Set(m, "box_lock", boxlock);
			Build.Set(m, "door", s.Anima(door.gameObject, "open", 1f, m.DoorAnimaFinish));
			Build.Set(m, "door_lock", s.Anima(doorlock, "down", 0.5f, m.DoorLockAnimaFinish));
		}
	}
}
