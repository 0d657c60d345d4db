/*
 * Builds Stage03's corridor, courtyard and hall with their close-ups, wiring each tap to a Stage03
 * manager method. Lock parts are filled in before the manager and its item holder receive the
 * built objects by member name. The hall shelf does not get a new drawers object: it reuses the
 * one held by the behavior's bg01 and moves it under the shelf close-up.
 */
using System.Collections.Generic;
using EscapeSystem;
using StageExtension;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>
	/// Stage03: 廊下南 (the start: the door without its handle, the vase and its close-up 廊下南の花瓶 with the flower
	/// lock and the box holding the handle), 中庭南 (the bird sitting on the shelf key, its feeder, the way into the
	/// corridor), 広間南 (left of 中庭南: the feed bag, the shelf and its close-up 広間南の棚 with the lock and drawers).
	/// Close-ups: the items ハサミ 餌袋 棚下の鍵 花 取手.
	/// </summary>
	public static class Stage03Scene
	{
		public static void Load()
		{
			var s = Stage.Make<global::Stage03>();
			var m = (global::Stage03)s.Manager;
			Build.Sounds("scissors", "st_3_bird");
			s.Pictures("item_2_scissors", "item_3_feed_1", "item_3_key", "item_3_flower", "item_3_handle");
			GameObject corridor = s.Room(StageConstans.BG3), court = s.Room(StageConstans.BG2), hall = s.Room(StageConstans.BG1);
			var item = Build.Get<global::Stage03.Item>(m, "item");

			var door = Build.Obj("door", corridor.transform);
			var handle = s.Obj(door, "door_handle", m.OnUseHandle);
			handle.gameObject.AddComponent<SpriteRenderer>().enabled = false;
			s.Obj(corridor, "vase", () => s.Behavior.OnBgUpShow("廊下南の花瓶"));
			var vaseup = s.Obj(corridor, "廊下南の花瓶");
			vaseup.IsActive = false;
			// Declared null first so the lambda can pass the very object it belongs to; C# rejects
			// capturing an unassigned local in its own initializer.
			BgObjEvent empty = null;
			empty = s.Obj(vaseup.gameObject, "vase_empty", () => m.OnUseFlower(empty));
			var vase = s.Obj(vaseup.gameObject, "vase_flower");
			vase.IsActive = false;
			var flowerlock = Build.Add<ChangeLock>("flower_lock", vaseup.transform);
			var parts = Build.Get<List<LockBase.ObjList>>(flowerlock, "parts");
			// Builds four slots, each with five child states slotN_0 to slotN_4 (slot1_0 to
			// slot1_4 for n = 0). They go into the lock's own parts list in place, with no Set
			// afterwards.
			for (int i = 0; i < 4; i++)
			{
				int n = i;
				var slot = s.Obj(flowerlock.gameObject, "slot" + (n + 1), () => flowerlock.OnButtonTap(n));
				var part = new LockBase.ObjList();
				for (int v = 0; v < 5; v++) part.objs.Add(Build.Obj("slot" + (n + 1) + "_" + v, slot.transform));
				parts.Add(part);
			}
			// The closed box calls OnOpenFlowerBox(true) and the opened one calls it with false;
			// the opened one starts hidden.
			var boxs = new BgObjEventList { s.Obj(vaseup.gameObject, "box_closed", () => m.OnOpenFlowerBox(true)), s.Obj(vaseup.gameObject, "box_opened", () => m.OnOpenFlowerBox(false)) };
			boxs[1].IsActive = false;
			Build.Set(item, "cloth", s.Obj(boxs[1].gameObject, "cloth", m.OnGetCloth));

			var bird = s.Obj(court, "bird");
			var perch = s.Obj(court, "bird_perch");
			perch.LocalPosition = new Vector3(4, 2, 0);
			var feeder = s.Obj(court, "feeder", m.OnUseBirdFood);
			feeder.gameObject.AddComponent<SpriteRenderer>().enabled = false;
			// The bird on the key and the empty feeder both lead to OnUseBirdFood.
			var birdkey = s.Obj(court, "bird_on_key", m.OnUseBirdFood);
			Build.Set(item, "shelfkey", s.Obj(court, "shelf_key", m.OnGetShelfKey));
			item.shelfkey.IsColl = false;
			s.Obj(court, "corridor", s.Behavior.OnBg03Move);

			Build.Set(item, "birdfood", s.Obj(hall, "feed_bag", m.OnGetBirdFood));
			s.Obj(hall, "courtyard", s.Behavior.OnBg02Move);
			s.Obj(hall, "shelf", () => s.Behavior.OnBgUpShow("広間南の棚"));
			var shelfup = s.Obj(hall, "広間南の棚");
			shelfup.IsActive = false;
			s.Obj(shelfup.gameObject, "shelf_lock", m.OnUseShelfKey);
			// Takes the existing Bg01_Shelf from the behavior. SetParent with false keeps its
			// local position and scale under the close-up instead of its world placement.
			var drawers = Build.Get<Bg01_Shelf>(Build.Get<StageBehavior.Bg01>(s.Behavior, "bg01"), "shelf");
			drawers.name = "drawers";
			drawers.transform.SetParent(shelfup.transform, false);
			var top = Build.Get<GameObject>(drawers, "top");
			// Both open-drawer objects start inactive; the flower, a child of top, stays hidden
			// until top is activated.
			top.SetActive(false);
			Build.Get<GameObject>(drawers, "bottom").SetActive(false);
			Build.Set(item, "flower", s.Obj(top, "flower", m.OnGetFlower));

			s.Up("ハサミ", true);
			var bag = s.Up("餌袋", true);
			// The bag passes index 0 to OnUseScissors; the cut face is created but not kept.
			var bagclosed = s.UpEvent(bag, "bag_closed", () => m.OnUseScissors(0));
			s.UpEvent(bag, "bag_cut");
			s.Up("棚下の鍵", true);
			s.Up("花", true);
			s.Up("取手", true);

			Build.Set(m, "bird", bird);
			Build.Set(m, "birdpoint", perch);
			Build.Set(m, "birdfood", feeder);
			Build.Set(m, "birdkey", birdkey);
			Build.Set(m, "up_birdfood", bagclosed);
			Build.Set(m, "flower_boxs", boxs);
			Build.Set(m, "flower_vase", vase);
			Build.Set(m, "flower_lock", flowerlock);
			Build.Set(m, "door", s.Anima(door, "open", 1f, m.DoorAnimaFinish));
			Build.Set(m, "bgup_handle", handle);
		}
	}
}
