/*
 * Plays Stage05 through Play. A full route reaches the clear and checks the saved prefs. Other
 * tests cover the box that needs two stones and closes when left, and a symbol door built by Door
 * from tap counts per symbol.
 */
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class Stage05Tests
	{
		static readonly string[] route = (
			"wait 2|tap ornament|tap textwindow|tap ornament_base|tap textwindow|tap upclose|tap backbutton|wait 1|tap stone|" +
			"tap textwindow|tap upclose|tap west_corridor|wait 1|tap box|tap item1|tap box_closed|tap item2|tap box_closed|wait 1.5|" +
			"tap textwindow|wait 0.5|tap scoop|tap textwindow|tap upclose|tap bgupclose|tap corridor|wait 1|tap item1|tap bonsai_dirt|" +
			"wait 1.5|tap textwindow|wait 0.5|tap paper|tap textwindow|tap upclose|tap bathroom|wait 1|tap item1|tap bath|" +
			"tap textwindow|tap upclose|tap backbutton|wait 1|tap west_corridor|wait 1|tap door_lock|" + Door(3, 7, 5) +
			"|wait 1.5|tap textwindow|wait 2|tap textwindow|wait 3").Split('|');

		/// <summary>
		/// Door(3, 7, 5) gives symbol1 three times, symbol2 seven and symbol3 five, joined with "|"
		/// and no trailing separator, so callers add their own before the next command.
		/// </summary>
		static string Door(params int[] taps)
		{
			var line = new System.Collections.Generic.List<string>();
			for (int i = 0; i < taps.Length; i++) for (int t = 0; t < taps[i]; t++) line.Add("tap symbol" + (i + 1));
			return string.Join("|", line);
		}

		[Fact]
		public void PlaysToTheClearAndSavesProgress()
		{
			var play = new Play("Stage05");
			Assert.Contains("clear: shown", play.Run(route));
			new Play("Stage05", play.Data);
			Assert.Equal(1, PlayerPrefs.GetInt("stage5_clear"));
			Assert.Equal(1, PlayerPrefs.GetInt("stage6_release"));
		}

		[Fact]
		public void BoxOpensWithBothStonesAndClosesWhenLeft()
		{
			var play = new Play("Stage05");
			play.Run("wait 2");
			play.Manager.GetItem.ItemGet("item_5_stone", "石A", false);
			// Both stones use the same picture but have their own names, so they become two items.
			play.Manager.GetItem.ItemGet("item_5_stone", "石B", false);
			// Tapping the box with no stone shows the refusal text; after that, one stone fills
			// slot1 while the box stays closed.
			Assert.Contains("text: 開かない。", play.Run("tap box", "tap box_closed", "tap textwindow", "tap item1", "tap box_closed", "wait 2"));
			Assert.True(play.Active("stone_slot1"));
			Assert.True(play.Active("box_closed"));
			play.Run("tap item2", "tap box_closed", "wait 1.5", "tap textwindow", "wait 0.5");
			Assert.True(play.Active("box_opened"));
			play.Run("tap bgupclose", "tap box");
			Assert.True(play.Active("box_closed"));
			play.Run("tap box_closed");
			Assert.True(play.Active("box_opened"));
		}

		[Fact]
		public void DoorLockWaitsThroughWrongSymbols()
		{
			var play = new Play("Stage05");
			play.Run("wait 2", "tap door_lock");
			// With symbol3 one tap short of 3 7 5, the lock holds through the two-second wait
			// without opening.
			Assert.DoesNotContain("sound: lock_open", play.Run((Door(3, 7, 4) + "|wait 2").Split('|')));
			// One more symbol3 tap completes the count and opens the door.
			Assert.Contains("text: 開いた！", play.Run("tap symbol3", "wait 1.5"));
		}
	}
}
