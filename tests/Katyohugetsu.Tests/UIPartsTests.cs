/*
 * Checks three UI parts: the character switch button, the tutorial panel and the location bar.
 * Each test builds a scene through Game.Register or ComponentTests.Scene, using Build helpers to
 * attach the parts the assertions read. It then drives the scene with taps and waits and inspects
 * logged lines and object state.
 */
using System.Collections.Generic;
using Example;
using Example.Scenes;
using UI;
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class UIPartsTests
	{
		[Fact]
		public void CharaButtonSwitchesCharactersSavesItAndClosesTheText()
		{
			var play = new Play("Stage02");
			// Forces the switch on, so the first tap always turns it off whatever earlier tests
			// left behind.
			if (!CharaSwitch.IsChara) CharaSwitch.Change();
			UI2DSprite mark = null;
			play.Game.Register("Stage02", () =>
			{
				Stage02Scene.Load();
				var chara = Host.Find("charabutton").GetComponent<UICharaSwitchButton>();
				// A known tween target lets the slider position after switching off be compared
				// exactly.
				Build.Get<TweenPosition>(chara, "sliderbutton").to = new Vector3(40, 0, 0);
				var colour = Build.Get<NGUIChildColor>(chara, "charaswitch");
				mark = Build.Add<UI2DSprite>("mark", colour.transform);
				// The null first entry is kept; only mark is checked, gray when off and white when
				// on.
				Build.Set(colour, "childs", new List<UI2DSprite> { null, mark });
			});
			play.Run("load Stage02", "wait 2", "tap parcel");
			var slider = Host.Find("sliderbutton").transform;
			// Waiting 1.5 lets the slider tween finish before its position is read.
			var off = play.Run("tap charabutton", "wait 1.5");
			Assert.Contains("prefs: ischara = 0", off);
			Assert.Contains("text: -", off);
			Assert.False(CharaSwitch.IsChara);
			Assert.Equal(Color.gray, mark.color);
			Assert.Equal(new Vector3(40, 0, 0), slider.localPosition);
			Assert.Contains("prefs: ischara = 1", play.Run("tap charabutton", "wait 1.5"));
			Assert.Equal(Color.white, mark.color);
			Assert.Equal(Vector3.zero, slider.localPosition);
		}

		[Fact]
		public void TutorialShowsItsTextTheFirstTimeAndHideRaisesItsCloseEvent()
		{
			UITutorial tutorial = null;
			var game = ComponentTests.Scene(() =>
			{
				Build.Sounds("btn_close");
				tutorial = Build.Add<UITutorial>("tutorial");
				// Text and body start hidden, so the assertions show Show enabling them.
				Build.Get<GameObject>(tutorial, "text").SetActive(false);
				Build.Get<Canvas>(tutorial, "body").enabled = false;
				Build.Button("help", null, tutorial.Show);
				Build.Button("close", tutorial.transform, tutorial.Hide);
			});
			int closed = 0;
			tutorial.OnCloseEvent += () => closed++;
			Assert.Contains("prefs: tutorial = 1", game.Run("tap help"));
			var text = Host.Find("text");
			Assert.True(text.activeSelf && Host.Find("body").GetComponent<Canvas>().enabled);
			Assert.Contains("sound: btn_close", game.Run("tap close"));
			Assert.Equal(1, closed);
			Assert.False(Host.Find("body").GetComponent<Canvas>().enabled);
			// After the first Show has saved tutorial = 1, a second Show leaves the text inactive.
			game.Run("tap help");
			Assert.False(text.activeSelf);
		}

		[Fact]
		public void LocationBarShowsTheRoomAtInit()
		{
			// The room name is logged when the scene initialises, so no taps are needed.
			Assert.Contains("location bar: 中庭南", new Play("Stage02").Game.Lines);
		}
	}
}
