using System.Collections.Generic;
using EscapeSystem;
using StageExtension;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>
	/// Stage07: 広間西 (the door to 玄関 and its three-digit lock 広間西の扉のロック, the binoculars), 廊下西 (three far
	/// trees and their close-ups 廊下西の木A-C, three bonsai and 廊下西の盆栽A-C, the pliers, the ways to 広間西 and
	/// 中庭西), 中庭西 (the bird cage closed by wire, the leaves that show once the bird is gone, the magnifier).
	/// Close-ups: the items 双眼鏡 ペンチ 虫眼鏡.
	/// </summary>
	public static class Stage07Scene
	{
		public static void Load()
		{
			var s = Stage.Make<global::Stage07>();
			var m = (global::Stage07)s.Manager;
			Build.Sounds("st_7_wirecut", "st_7_birdescape");
			s.Pictures("item_7_binoculars", "item_7_pliers", "item_7_magnifying_glass");
			GameObject hall = s.Room(StageConstans.BG7), corridor = s.Room(StageConstans.BG5), court = s.Room(StageConstans.BG6);
			// 廊下西 leads back to 廊下南, a room this stage has not: its back button is hidden.
			m.GetBgObj.GetBgData(StageConstans.BG5).isbackhide = true;
			var item = Build.Get<global::Stage07.Item>(m, "item");

			const string lockup = "広間西の扉のロック";
			var door = s.Obj(hall, "door", () => s.Behavior.OnBgUpShow(lockup));
			Build.Set(m, "door", s.Anima(door.gameObject, "open", 1f, m.DoorAnimaFinish));
			Build.Set(item, "binoculars", s.Obj(hall, "binoculars", m.OnGetBinoculars));
			var panel = s.Obj(hall, lockup);
			panel.IsActive = false;
			var doorlock = Build.Add<Text3DLock>(panel.gameObject);
			var texts = new List<LockBase.ObjList>();
			for (int i = 0; i < 3; i++)
			{
				int n = i;
				var dial = s.Obj(panel.gameObject, "dial" + (n + 1), () => doorlock.OnButtonTap(n));
				var digits = new LockBase.ObjList();
				for (int d = 0; d < 10; d++) digits.objs.Add(Build.Obj("dial" + (n + 1) + "_" + d, dial.transform));
				texts.Add(digits);
			}
			Build.Set(doorlock, "letters", new List<string> { "0123456789", "0123456789", "0123456789" });
			Build.Set(doorlock, "texts", texts);
			Build.Watch("door lock", () => string.Concat(texts.ConvertAll(t => t.objs.FindIndex(o => o.activeSelf))));
			Build.Set(m, "door_lock", doorlock);

			s.Obj(corridor, "hall_west", s.Behavior.OnBg07Move);
			s.Obj(corridor, "courtyard_west", s.Behavior.OnBg06Move);
			for (int i = 0; i < 3; i++)
			{
				int n = i;
				string abc = "ABC".Substring(n, 1);
				s.Obj(corridor, "tree" + (n + 1), () => m.OnTree(n));
				s.Obj(corridor, "bonsai" + (n + 1), () => m.OnBonsai(n));
				s.Obj(corridor, "廊下西の木" + abc).IsActive = false;
				s.Obj(corridor, "廊下西の盆栽" + abc).IsActive = false;
			}
			Build.Set(item, "pliers", s.Obj(corridor, "pliers", m.OnGetPliers));

			var wire = s.Obj(court, "cage_wire");
			var cage = s.Obj(court, "birdcage", () => m.OnBirdCageWire(wire));
			wire.transform.SetParent(cage.transform, false);
			Build.Set(m, "birdcage", cage);
			Build.Set(m, "cagewire_anima", s.Anima(Build.Obj("bird", cage.transform), "1_0", 1.5f, m.BirdAnimaFinish));
			var leaves = s.Obj(court, "leaves", m.OnLeaf);
			leaves.IsActive = false;
			var list = new BgObjEventList { s.Obj(leaves.gameObject, "leaf1"), s.Obj(leaves.gameObject, "leaf2"), s.Obj(leaves.gameObject, "leaf3") };
			Build.Set(m, "birdcage_leaf", leaves);
			Build.Set(m, "birdcage_leafs", list);
			Build.Watch("cage leaves", () => leaves.IsActive ? System.Linq.Enumerable.Count(list, l => l.IsActive).ToString() : "");
			Build.Set(item, "glass", s.Obj(court, "glass", m.OnGetGlass));

			s.Up("双眼鏡", true);
			s.Up("ペンチ", true);
			s.Up("虫眼鏡", true);
		}
	}
}
