/*
 * Each test builds a few objects in a scene of its own and checks one component's behaviour. Scene
 * registers the test's loader, which keeps references to what it builds in test locals. The test
 * then drives time and taps through Run commands, or calls the component directly, and asserts on
 * sprite alphas, scales, active flags and how often listeners fired.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using Example.Scenes;
using StageExtension;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class ComponentTests
	{
		/// <summary>A game on a fresh data folder at a scene of the test's own, built by loader.</summary>
		public static Game Scene(System.Action loader)
		{
			// Each call gets a new temporary folder, so no saved data carries over from one test
			// to the next.
			var game = new Game(Directory.CreateTempSubdirectory().FullName, (System.Action<string>)null);
			game.Register("Parts", loader);
			// The tests read the loader's locals as soon as Scene returns, so Load must have run
			// the loader by then.
			game.Load("Parts");
			return game;
		}

		/// <summary>
		/// Runs the commands in turn and joins the lines each one returns into one list, in command
		/// order.
		/// </summary>
		public static List<string> Run(Game game, params string[] commands) { return commands.SelectMany(game.Run).ToList(); }

		static SpriteRenderer[] Sprites(Component owner, string field, params string[] names)
		{
			// Makes one child object with a SpriteRenderer for each name, under owner. The same
			// renderers go into owner's named field as a list, and they come back as an array for
			// the asserts.
			var sprites = names.Select(n => Build.Obj(n, owner.transform).AddComponent<SpriteRenderer>()).ToArray();
			Build.Set(owner, field, sprites.ToList());
			return sprites;
		}

		[Fact]
		public void SpriteGroupPassesItsAnimatedAlphaToEverySpriteAndListener()
		{
			SpriteGroup group = null;
			SpriteRenderer[] sprites = null;
			var heard = new List<float>();
			var game = Scene(() =>
			{
				group = Build.Add<SpriteGroup>("group");
				Build.Set(group, "animatype", SpriteGroup.Type.Alpha);
				sprites = Sprites(group, "groups", "a", "b");
				Build.Get<ChangeAlpha>(group, "OnChangeAlpha").AddPersistentListener(heard.Add);
			});
			// The alpha is set after loading, so the group has to pass the new value on. The short
			// wait lets that happen before both sprites and the last listener call are checked for
			// 0.25.
			Build.Set(group, "alpha", 0.25f);
			game.Run("wait 0.04");
			Assert.All(sprites, s => Assert.Equal(0.25f, s.color.a));
			Assert.Equal(0.25f, heard.Last());
		}

		[Fact]
		public void SpriteGroupTweenAlphaFadesAfterItsDelayFinishesOnceAndReplaysAfterAReset()
		{
			SpriteGroupTweenAlpha tween = null;
			SpriteRenderer[] sprites = null;
			int finished = 0;
			var game = Scene(() =>
			{
				tween = Build.Add<SpriteGroupTweenAlpha>("fade");
				Build.Set(tween, "_to", 1f);
				tween.delay = 0.5f;
				// The tween is disabled here so the fade starts only from the Play call below.
				tween.enabled = false;
				sprites = Sprites(tween, "tween_groups", "a", "b");
				Build.On(tween, "OnFinish", () => finished++);
			});
			tween.Play();
			game.Run("wait 1");
			// After 1 s the 0.5 s delay has passed and the fade is about half way to 1. A band is
			// checked rather than an exact value.
			Assert.InRange(sprites[0].color.a, 0.4f, 0.6f);
			game.Run("wait 1");
			Assert.All(sprites, s => Assert.Equal(1f, s.color.a));
			Assert.Equal(1, finished);
			Assert.False(tween.IsPlaying);
			// After ResetParam, the replay must again wait out the delay and finish once more,
			// which takes finished to 2.
			tween.ResetParam();
			tween.Play();
			game.Run("wait 1");
			Assert.InRange(sprites[0].color.a, 0.4f, 0.6f);
			game.Run("wait 1");
			Assert.Equal(2, finished);
		}

		[Fact]
		public void EnableInChildFollowsItsImage()
		{
			Image self = null;
			var game = Scene(() => self = Build.Get<Image>(Build.Add<EnableInChild>("button"), "self"));
			self.enabled = false;
			game.Run("wait 0.04");
			Assert.False(Host.Find("child").GetComponent<TextMeshProUGUI>().enabled);
		}

		[Fact]
		public void FrontAndBackTurnsOnTapAndShowsItsFrontWhenEnabledAgain()
		{
			FrontAndBack card = null;
			var game = Scene(() =>
			{
				card = Build.Add<FrontAndBack>("card");
				Build.Button(Build.Get<GameObject>(card, "front"), card.OnFront);
				Build.Button(Build.Get<GameObject>(card, "back"), card.OnBack);
			});
			game.Run("tap front");
			Assert.True(Host.Find("back").activeSelf && !Host.Find("front").activeSelf);
			card.gameObject.SetActive(false);
			card.gameObject.SetActive(true);
			Assert.True(Host.Find("front").activeSelf && !Host.Find("back").activeSelf);
		}

		[Fact]
		public void TweenScaleBeginScalesOverItsDurationAfterItsDelay()
		{
			var game = Scene(() => Build.Obj("box"));
			// After 1 s, 0.5 s of the 1 s scale has run, so x is about 1 + (3 − 1) × 0.5 = 2,
			// checked within 1.8 to 2.2. After the second second it must be exactly 3 and the
			// tween disabled.
			var tween = uTools.TweenScale.Begin(Host.Find("box"), Vector3.one, Vector3.one * 3, 1f, 0.5f);
			game.Run("wait 1");
			Assert.InRange(tween.transform.localScale.x, 1.8f, 2.2f);
			game.Run("wait 1");
			Assert.Equal(Vector3.one * 3, tween.transform.localScale);
			Assert.False(tween.enabled);
		}

		[Fact]
		public void StageLevelShowsALockedLevelInItsColourWithItsAnimationStopped()
		{
			var marks = new List<Image>();
			Scene(() =>
			{
				SelectScene.Load();
				foreach (var level in Host.Find("StageSelect").GetComponentsInChildren<UIStageLevelUGUI>())
				{
					Build.Set(level, "pre_color", Color.gray);
					var colour = Build.Get<uGUIChildColor>(level, "button");
					marks.Add(Build.Obj("mark", colour.transform).AddComponent<Image>());
					// GetRange(marks.Count - 1, 1) gives each level's colour component a list that
					// holds only the mark just made for it.
					Build.Set(colour, "childs", marks.GetRange(marks.Count - 1, 1));
				}
			});
			// The first level keeps white, while the second, locked one shows its pre_color gray.
			// The Animator checks below tell the two apart in the same way.
			Assert.Equal(new[] { Color.white, Color.gray }, marks.Take(2).Select(m => m.color));
			Assert.True(Host.Find("level1").GetComponentInChildren<Animator>().enabled);
			Assert.False(Host.Find("level2").GetComponentInChildren<Animator>().enabled);
		}

		[Fact]
		public void UpObjEventPressScalesWithItsColliderOffUntilItEnds()
		{
			EscapeSystem.UpObjEvent press = null;
			int downs = 0;
			var game = Scene(() =>
			{
				press = Build.Add<EscapeSystem.UpObjEvent>("press");
				press.gameObject.AddComponent<BoxCollider2D>();
				Build.Set(press, "isbuttondown_scale", true);
				Build.On(press, "downevent", () => downs++);
			});
			// ButtonDown fires downevent once and, with isbuttondown_scale set, enlarges the
			// object with its collider off. After another 0.3 s the scale must be back to 1 and
			// the collider on again.
			press.ButtonDown();
			Run(game, "wait 0.05");
			Assert.Equal(1, downs);
			Assert.False(press.IsColl);
			Assert.True(press.LocalScale.x > 1);
			Run(game, "wait 0.3");
			Assert.True(press.IsColl);
			Assert.Equal(1f, press.LocalScale.x);
		}
	}
}
