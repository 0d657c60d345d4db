/*
 * Runs each test against both select scenes through Theory data. Saved progress is seeded in
 * PlayerPrefs, and the tests check the printed level summary, level loading, ignored taps and the
 * interstitial rate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	// The uGUI select (Select) guards locked levels and second taps in the picker; the NGUI one (SelectNGUI) clones
	// its levels from a template, ignores locked ones in the level and holds a second tap while its sound plays.
	public class SelectTests
	{
		static Play WithProgress(string scene, out List<string> shown)
		{
			var play = new Play(scene);
			// A fresh data folder starts with only level 1 released; the two prefs below add a
			// cleared level 1 and an open level 2, which the reload then reads.
			Assert.Equal(1, PlayerPrefs.GetInt("stage1_release"));
			PlayerPrefs.SetInt("stage1_clear", 1);
			PlayerPrefs.SetInt("stage2_release", 1);
			shown = play.Run("load " + scene, "wait 1");
			return play;
		}

		[Theory]
		[InlineData("Select", "level")]
		[InlineData("SelectNGUI", "level#")]
		public void ShowsSavedProgressAndLoadsAReleasedLevel(string scene, string level)
		{
			var play = WithProgress(scene, out var shown);
			Assert.Contains("levels: 1 cleared, 2 open, 3 locked, 4 locked, 5 locked, 6 locked, 7 locked, 8 locked", shown);
			Assert.Contains("scene: Stage02", play.Run("tap " + level + "2", "wait 3"));
			play.Run("load " + scene, "wait 1");
			Assert.Contains("scene: Home", play.Run("tap home", "wait 3"));
			play.Run("load " + scene, "wait 1");
			// Level 1 is released but its scene is not in the build, so the tap prints that
			// instead of a scene change.
			Assert.Contains("scene not in build: Stage01", play.Run("tap " + level + "1", "wait 3"));
		}

		[Theory]
		[InlineData("Select", "level")]
		[InlineData("SelectNGUI", "level#")]
		public void LockedLevelAndSecondTapAreIgnored(string scene, string level)
		{
			var play = WithProgress(scene, out _);
			Assert.DoesNotContain(play.Run("tap " + level + "3", "wait 3"), l => l.StartsWith("sound:") || l.StartsWith("scene"));
			// Only the first tap counts: level 2's sound and scene change appear once, and the
			// taps on level 1 and home that follow are dropped.
			var lines = play.Run("tap " + level + "2", "tap " + level + "1", "tap home", "wait 3");
			Assert.Single(lines, l => l.StartsWith("sound:"));
			Assert.Single(lines, l => l.StartsWith("scene"));
			Assert.Contains("scene: Stage02", lines);
		}

		[Theory]
		[InlineData("Select")]
		[InlineData("SelectNGUI")]
		public void InterstitialShowsAtTheSettingsRate(string scene)
		{
			var play = new Play(scene);
			// Each of 60 rounds waits a second, reloads and counts a round if it printed the
			// interstitial attempt; at a 50% rate about 30 are expected, and the 20 to 40 range
			// allows for chance.
			int shown = Enumerable.Range(0, 60).Count(i => play.Run("wait 1", "load " + scene).Contains("ad: interstitial stage select: nothing loaded"));
			Assert.InRange(shown, 20, 40); // stselect_showrate = 50
		}
	}
}
