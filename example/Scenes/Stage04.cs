using EscapeSystem;
using StageExtension;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>
	/// Stage04: 風呂場 (the start: the nail puller, the towel and cloth), 廊下南 (back from 風呂場: the sewing box and its
	/// close-up 廊下南の裁縫箱 with the flower-stone socket, two things over the thread and the pincushion; the left door
	/// and its count lock 廊下南の左扉ロック, buttons 1-4 = indices 0-3), 中庭南 (back from 廊下南: the shishiodoshi held by a
	/// nail, whose clip reveals the flower stone). Close-ups: the items 釘抜き ピース 糸 針 針糸 手ぬぐい 布, and 手ぬぐいと布.
	/// </summary>
	public static class Stage04Scene
	{
		public static void Load()
		{
			var s = Stage.Make<global::Stage04>();
			var m = (global::Stage04)s.Manager;
			Build.Sounds("st_4_shishiodoshi");
			s.Pictures("item_4_nailing_out", "item_4_stone", "item_4_sewing_needle_1", "item_4_sewing_needle_2", "item_4_sewing_needle_3", "item_4_cloth", "item_3_cloth_2");
			GameObject bath = s.Room(StageConstans.BG4), corridor = s.Room(StageConstans.BG3), court = s.Room(StageConstans.BG2);
			// 中庭南's left arrow leads to 広間南, a room this stage has not: it is hidden.
			m.GetBgObj.GetBgData(StageConstans.BG2).isleftarrowhide = true;
			var item = Build.Get<global::Stage04.Item>(m, "item");

			item.nailingouts.Add(s.Obj(bath, "nail_puller", m.OnGetNailingOut));
			Build.Set(item, "cloth", s.Obj(bath, "towel", m.OnGetCloth));

			s.Obj(corridor, "bathroom", s.Behavior.OnBg04Move);
			s.Obj(corridor, "sewing_box", () => s.Behavior.OnBgUpShow("廊下南の裁縫箱"));
			var boxup = s.Obj(corridor, "廊下南の裁縫箱");
			boxup.IsActive = false;
			var boxs = new BgObjEventList { s.Obj(boxup.gameObject, "box_closed", m.OnUsePice), s.Obj(boxup.gameObject, "box_opened") };
			boxs[1].IsActive = false;
			var socket = s.Obj(boxs[0].gameObject, "box_stone");
			socket.gameObject.AddComponent<SpriteRenderer>().enabled = false;
			Build.Set(item, "yarn", s.Obj(boxs[1].gameObject, "yarn", m.OnGetYarn));
			var dummys = new BgObjEventList { s.Obj(boxs[1].gameObject, "scissors_case"), s.Obj(boxs[1].gameObject, "buttons_tin") };
			Build.Set(item, "needle", s.Obj(boxs[1].gameObject, "pincushion", m.OnGetNeedle));

			var door = s.Obj(corridor, "left_door", () => s.Behavior.OnBgUpShow("廊下南の左扉ロック"));
			var lockup = s.Obj(corridor, "廊下南の左扉ロック");
			lockup.IsActive = false;
			var doorlock = Build.Add<CountLock>("door_lock", lockup.transform);
			Build.Set(doorlock, "okbutton", null);
			var buttons = new Collider2DList();
			for (int i = 0; i < 4; i++)
			{
				int n = i;
				var button = s.Obj(doorlock.gameObject, "button" + (n + 1), () => doorlock.OnButtonTap(n));
				button.gameObject.AddComponent<SpriteRenderer>();
				Build.Set(button, "scaleswitch", UpObjEvent.ScaleSwitch.ON);
				buttons.Add(button.GetColl2D);
			}
			Build.Set(doorlock, "buttons", buttons);

			var shishi = s.Obj(court, "shishiodoshi", m.OnUseNailingOut);
			var stone = s.Obj(court, "stone", m.OnGetPice);
			stone.IsActive = false;
			var shishianima = s.Anima(shishi.gameObject, "event", 1f, m.ShishiodoshiAnimaFinish);
			// The clip's keyed activation: the freed shishiodoshi tips over and shows the stone under it.
			Build.On(shishi.GetComponent<AddEventDelegate>(), "events", () => stone.IsActive = true);
			Build.Set(item, "pice", stone);
			s.Obj(court, "corridor", s.Behavior.OnBg03Move);

			s.Up("釘抜き", true);
			s.Up("ピース", true);
			s.UpEvent(s.Up("糸", true), "thread", m.OnNeedleToYarn);
			s.UpEvent(s.Up("針", true), "needle", m.OnNeedleToYarn);
			s.Up("針糸", true);
			var towel = s.Up("手ぬぐい", true);
			var cloths = new UpObjEventList { s.UpEvent(towel, "towel_front", m.OnFrontCloth), s.UpEvent(towel, "towel_back", m.OnBackCloth) };
			var needles = new UpObjEventList { s.UpEvent(towel, "towel_sewn"), s.UpEvent(towel, "towel_sewing") };
			cloths[1].IsActive = needles[0].IsActive = needles[1].IsActive = false;
			s.Up("布", true);
			s.Up("手ぬぐいと布");

			Build.Set(m, "shishi_anima", shishianima);
			Build.Set(m, "bg03box_pice", socket);
			Build.Set(m, "bg03_boxs", boxs);
			Build.Set(m, "bg03box_dummys", dummys);
			Build.Set(m, "up_cloths", cloths);
			Build.Set(m, "up_cloth_needles", needles);
			Build.Set(m, "door_lock", doorlock);
			Build.Set(m, "door", s.Anima(door.gameObject, "open", 1f, m.DoorAnimaFinish));
		}
	}
}
