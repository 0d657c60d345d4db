using System;
using System.Collections.Generic;
using EscapeSystem;
using StageExtension;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>
	/// Stage06: 中庭西 (the start: three stepping stones under gravel, the dirty bamboo window, the door and its lock),
	/// 廊下西 (the large box; its back button hidden, as 廊下南 is not in this stage), 風呂場 (the ladle and the bath).
	/// Close-ups: the items 柄杓 (its water shown once filled) 大きな箱 小さな箱 (its count lock: four buttons and OK)
	/// かんざし (its joint opens かんざし拡大, where it splits) かんざしのパーツ 鍵のパーツ 鍵, the large box's point lock
	/// 大きな箱のロック (four parts of three points each), and 小さな箱とかんざし.
	/// </summary>
	public static class Stage06Scene
	{
		public static void Load()
		{
			var s = Stage.Make<global::Stage06>();
			var m = (global::Stage06)s.Manager;
			Build.Sounds("st_6_bathwater", "st_6_jari", "st_6_wallwater");
			s.Pictures("item_6_ladder_01", "item_6_ladder_02", "item_6_box_a", "item_6_box_b", "item_6_feeling_1", "item_6_feeling_2", "item_6_key_parts", "item_6_feeling_3");
			GameObject garden = s.Room(StageConstans.BG6), west = s.Room(StageConstans.BG5), bath = s.Room(StageConstans.BG4);
			m.GetBgObj.GetBgData(StageConstans.BG5).isbackhide = m.GetBgObj.GetBgData(StageConstans.BG4).isbackhide = true;
			var item = Build.Get<global::Stage06.Item>(m, "item");

			// 中庭西
			for (int i = 1; i <= 3; i++)
			{
				Animator anima = null;
				anima = s.Anima(s.Obj(garden, "stone" + i, () => m.OnStones(anima)).gameObject, "1_0", 1f, m.StoneAnimaFinish);
			}
			var bamboo = s.Obj(garden, "bamboo", m.OnBambooWindow);
			var door = s.Obj(garden, "door", m.OnUseKey);
			var doorlock = Build.Obj("door_lock", door.transform);

			// 廊下西, 風呂場
			Build.Set(item, "bigbox", s.Obj(west, "bigbox", m.OnGetBox));
			s.Obj(west, "courtyard", s.Behavior.OnBg06Move);
			s.Obj(west, "bathroom", s.Behavior.OnBg04Move);
			Build.Set(item, "ladder", s.Obj(bath, "ladle", m.OnGetLadder));
			s.Obj(bath, "bath", m.OnBath);
			s.Obj(bath, "corridor", s.Behavior.OnBg05Move);

			var water = s.UpEvent(s.Up("柄杓", true), "water");
			water.IsActive = false;

			var large = s.Up("大きな箱", true);
			var largeopens = new UpObjEventList { s.UpEvent(large, "largebox_closed", () => s.Behavior.OnItemUpShow("大きな箱のロック")), s.UpEvent(large, "largebox_opened") };
			largeopens[1].IsActive = false;
			var largeup = s.Up("大きな箱のロック");
			var largelock = Build.Add<PointLock>(largeup.gameObject);
			var points = new List<LockBase.ObjList>();
			for (int i = 0; i < 4; i++)
			{
				int n = i;
				var part = s.UpEvent(largeup, "point" + (n + 1), () => largelock.OnButtonTap(n));
				var dots = new LockBase.ObjList();
				for (int d = 1; d <= 3; d++) dots.objs.Add(Build.Obj("point" + (n + 1) + "_" + d, part.transform));
				points.Add(dots);
			}
			Build.Set(largelock, "points", points);
			Build.Watch("large box lock", () => string.Join(" ", points.ConvertAll(p => p.objs.FindAll(o => o.activeSelf).Count)));

			s.Up("小さな箱とかんざし");
			var small = s.Up("小さな箱", true);
			var smallopens = new UpObjEventList { s.UpEvent(small, "smallbox_closed"), s.UpEvent(small, "smallbox_opened") };
			smallopens[1].IsActive = false;
			var smalllock = Build.Add<CountLock>(small.gameObject);
			var buttons = new Collider2DList();
			for (int i = 0; i < 4; i++)
			{
				int n = i;
				var button = s.UpEvent(small, "count" + (n + 1), () => smalllock.OnButtonTap(n));
				button.gameObject.AddComponent<SpriteRenderer>();
				Build.Set(button, "scaleswitch", UpObjEvent.ScaleSwitch.ON);
				buttons.Add(button.GetComponent<Collider2D>());
			}
			var ok = s.UpEvent(small, "ok", smalllock.OnOK);
			ok.gameObject.AddComponent<SpriteRenderer>();
			Build.Set(smalllock, "buttons", buttons);
			Build.Set(smalllock, "okbutton", ok.GetComponent<Collider2D>());
			var inputtype = Build.Get<object>(smalllock, "inputtype").GetType();
			Build.Set(smalllock, "inputtype", Enum.Parse(inputtype, "OK"));
			Build.Watch("small box lock", () => buttons[0].enabled ? "lit" : "grey");

			s.UpEvent(s.Up("かんざし", true), "hairpin", () => s.Behavior.OnItemUpShow("かんざし拡大"));
			s.UpEvent(s.Up("かんざし拡大"), "hairpin_joint", m.OnFeelingSplit);
			s.UpEvent(s.Up("かんざしのパーツ", true), "hairpin_part", m.OnFeelingBond);
			s.UpEvent(s.Up("鍵のパーツ", true), "key_part", m.OnFeelingBond);
			s.Up("鍵", true);

			Build.Set(m, "in_water", water);
			Build.Set(m, "bamboo_anima", s.Anima(bamboo.gameObject, "1_0", 1f, m.BambooAnimaFinish));
			Build.Set(m, "largebox_opens", largeopens);
			Build.Set(m, "largebox_lock", largelock);
			Build.Set(m, "smallbox_opens", smallopens);
			Build.Set(m, "smallbox_lock", smalllock);
			Build.Set(m, "door", s.Anima(door.gameObject, "open", 1f, m.DoorAnimaFinish));
			Build.Set(m, "door_lock", s.Anima(doorlock, "down", 0.5f, m.DoorLockAnimaFinish));
		}
	}
}
