/*
 * Drives the Home scene through a Play harness with scripted "wait" and "tap" commands, and checks
 * the text lines it logs for fades, the title animation, URLs, sounds, ads and scene requests.
 * Every test starts from Title(), which clears a BlackBord flag first so the first-arrival path
 * runs. Later arrivals are reached with backFromSelect, which goes to Select and back to Home.
 */
using System.Linq;
using Example.Scenes;
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class TitleTests
	{
		// BlackBord outlives a Game; the app's first arrival at the title starts with transit_severcheck off.
		static Play Title()
		{
			BlackBord.SetBool("transit_severcheck", false);
			return new Play("Home");
		}

		[Fact]
		public void FirstArrivalShowsTheTitleThenMenuOpensAddressesAndSelect()
		{
			var play = Title();
			var shown = play.Run("wait 2");
			Assert.Contains("fade: -", shown);
			Assert.Contains("anim title: show", shown);
			// Where keeps only the url lines, so sound lines from the same taps can't upset this
			// order-sensitive Assert.Equal.
			var urls = play.Run("tap mail", "tap policy", "tap other").Where(l => l.StartsWith("url:"));
			Assert.Equal(new[] { "url: mailto:bugreport@studio.example?subject=android%201.0.1%20%E8%84%B1%E5%87%BA%E8%8A%B1%E9%B3%A5%E9%A2%A8%E6%9C%88%EF%BC%9A%E4%B8%8D%E5%85%B7%E5%90%88%E5%A0%B1%E5%91%8A",
				"url: https://game-studio.example/api/template/escape/privacypolicy.html", "url: https://goo.gl/rHvuzf" }, urls);
			Assert.Contains("scene: Select", play.Run("tap select", "wait 2"));
		}

		[Theory]
		[InlineData("start")]
		[InlineData("continue")]
		[InlineData("newgame|yes")]
		[InlineData("newgame|no")]
		public void StartButtonsRequestStage01(string taps)
		{
			var play = Title();
			play.Run("wait 2");
			// "newgame|yes" becomes "tap newgame", "tap yes", "wait 2"; Stage01 isn't in the
			// build, so the harness logs the request instead of loading it.
			var lines = play.Run(taps.Split('|').Select(t => "tap " + t).Append("wait 2").ToArray());
			Assert.Contains("scene not in build: Stage01", lines);
			// Only the "newgame|no" case expects ischara saved as 0.
			Assert.Equal(taps.EndsWith("no"), lines.Contains("prefs: ischara = 0"));
		}

		[Fact]
		public void TapsDuringTheFadeOrAfterAFirstTapDoNothing()
		{
			var play = Title();
			// Before "wait 2" the title is still fading in, so none of these taps may log a sound
			// or URL.
			Assert.DoesNotContain(play.Run("tap start", "tap select", "tap mail", "tap policy"), l => l.StartsWith("sound:") || l.StartsWith("url:"));
			play.Run("wait 2");
			// Select is accepted first, and the taps after it are ignored, so exactly one sound or
			// URL line appears and Stage01 is never requested.
			var lines = play.Run("tap select", "tap start", "tap mail", "tap policy", "wait 2");
			Assert.Single(lines, l => l.StartsWith("sound:") || l.StartsWith("url:"));
			Assert.DoesNotContain("scene not in build: Stage01", lines);
		}

		/// <summary>
		/// Finishes the fade, opens Select, taps home there and waits 3 for the return.
		/// </summary>
		static readonly string[] backFromSelect = { "wait 2", "tap select", "wait 2", "tap home", "wait 3" };

		[Fact]
		public void LaterArrivalWithAdsShowsThePackageThenBannerAndTitle()
		{
			var play = Title();
			Assert.DoesNotContain(play.Run("wait 2"), l => l.StartsWith("ad: package"));
			var lines = play.Run(backFromSelect);
			var shown = new[] { "ad: package show: nothing loaded, hidden", "sound: btn_close", "ad: escape banner show", "anim title: show" };
			// SkipWhile drops everything before the return to Home; Where then keeps the four
			// expected lines in the order they were logged.
			Assert.Equal(shown, lines.SkipWhile(l => l != "scene: Home").Where(shown.Contains));
		}

		[Fact]
		public void LaterArrivalWithoutAdsShowsTheTitleOnly()
		{
			var play = Title();
			// Destroying the ad objects right after Home loads makes the later arrival take the
			// path without ads.
			play.Game.Register("Home", () =>
			{
				HomeScene.Load();
				Object.Destroy(Host.Find("admanager"));
				Object.Destroy(Host.Find("adinterstitial"));
			});
			var lines = play.Run(backFromSelect).SkipWhile(l => l != "scene: Home").ToList();
			Assert.Contains("anim title: show", lines);
			Assert.DoesNotContain(lines, l => l.StartsWith("ad: package") || l == "ad: escape banner show" || l == "sound: btn_close");
		}
	}
}
