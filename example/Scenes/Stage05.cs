using System.Linq;
using EscapeSystem;
using StageExtension;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>
	/// Stage05: 廊下西 (the start: the ornament on a shelf, the box with two stone slots opened in its close-up 廊下西の箱,
	/// the door and its three-symbol lock 廊下西のドアのロック), 廊下南 (the ornament seen again, the middle stone, the bonsai
	/// whose dug soil shows the paper; its back button hidden, as 中庭南 is not in this stage), 風呂場 (the bath). Close-ups:
	/// the items 置物 (its base gives the right stone) 石A 石B スコップ 紙 濡れた紙.
	/// </summary>
	public static class Stage05Scene
	{
		public static void Load()
		{
			var s = Stage.Make<global::Stage05>();
			var m = (global::Stage05)s.Manager;
			Build.Sounds("st_5_dig");
			s.Pictures("item_5_ornament", "item_5_stone", "item_5_scoop", "item_5_paper_1", "item_5_paper_2");
			GameObject west = s.Room(StageConstans.BG5), south = s.Room(StageConstans.BG3), bath = s.Room(StageConstans.BG4);
			m.GetBgObj.GetBgData(StageConstans.BG3).isbackhide = true;
			var item = Build.Get<global::Stage05.Item>(m, "item");

			// 廊下西
			item.ornaments.Add(s.Obj(west, "ornament", m.OnGetOrnament));
			s.Obj(west, "box", () => s.Behavior.OnBgUpShow("廊下西の箱"));
			var boxup = s.Obj(west, "廊下西の箱");
			boxup.IsActive = false;
			var boxs = new BgObjEventList { s.Obj(boxup.gameObject, "box_closed", m.OnBox), s.Obj(boxup.gameObject, "box_opened") };
			var parts = new BgObjEventList { s.Obj(boxup.gameObject, "stone_slot1"), s.Obj(boxup.gameObject, "stone_slot2") };
			boxs[1].IsActive = parts[0].IsActive = parts[1].IsActive = false;
			Build.Set(item, "scoop", s.Obj(boxs[1].gameObject, "scoop", m.OnGetScoop));
			var door = s.Obj(west, "door");
			s.Obj(door.gameObject, "door_lock", () => s.Behavior.OnBgUpShow("廊下西のドアのロック"));
			var lockup = s.Obj(west, "廊下西のドアのロック");
			lockup.IsActive = false;
			var doorlock = Build.Add<SpriteLock>(lockup.gameObject);
			var renders = new SpriteRenderList();
			for (int i = 0; i < 3; i++)
			{
				int n = i;
				renders.Add(s.Obj(lockup.gameObject, "symbol" + (n + 1), () => doorlock.OnButtonTap(n)).gameObject.AddComponent<SpriteRenderer>());
			}
			Build.Set(doorlock, "renders", renders);
			Build.Set(doorlock, "sprites", Enumerable.Range(0, 10).Select(i => new Sprite { name = "symbol_" + i }).ToList());
			Build.Watch("door lock", () => string.Join(" ", renders.Select(r => r.sprite?.name)));
			Transform bgdoor = Build.Obj("bgdoor", west.transform).transform, target = Build.Obj("bgdoor_target", west.transform).transform;
			target.localPosition = new Vector3(0, 1, 0);
			target.localScale = new Vector3(1.5f, 1.5f, 1);
			s.Obj(west, "corridor", s.Behavior.OnBg03Move);

			// 廊下南
			item.ornaments.Add(s.Obj(south, "ornament", m.OnGetOrnament));
			Build.Set(item, "stone_a", s.Obj(south, "stone", m.OnGetStoneA));
			var bonsai = s.Obj(south, "bonsai");
			BgObjEvent dirt = null;
			dirt = s.Obj(bonsai.gameObject, "bonsai_dirt", () => m.OnUseScoop(dirt));
			Build.Set(item, "paper", s.Obj(bonsai.gameObject, "paper", m.OnGetPaper));
			item.paper.IsActive = false;
			var anima = s.Anima(bonsai.gameObject, "event", 1f, m.BonsaiAnimaFninsh);
			// The clip shows the paper in the dug soil.
			Build.On(bonsai.GetComponent<AddEventDelegate>(), "events", () => item.paper.IsActive = true);
			s.Obj(south, "west_corridor", s.Behavior.OnBg05Move);
			s.Obj(south, "bathroom", s.Behavior.OnBg04Move);

			// 風呂場
			s.Obj(bath, "bath", m.OnBath);

			s.UpEvent(s.Up("置物", true), "ornament_base", m.OnGetStoneB);
			foreach (var tag in new[] { "石A", "石B", "スコップ", "紙", "濡れた紙" }) s.Up(tag, true);

			Build.Set(m, "boxs", boxs);
			Build.Set(m, "box_parts", parts);
			Build.Set(m, "bonsai_anima", anima);
			Build.Set(m, "door_lock", doorlock);
			Build.Set(m, "door", s.Anima(door.gameObject, "open", 1f, m.DoorAnimaFinish));
			Build.Set(m, "bgdoor", bgdoor);
			Build.Set(m, "bgdoor_target", target);
		}
	}
}
