/*
 * Plays Stage08 through Play. The full route ends in the Result scene rather than a clear screen,
 * and its saved prefs are read back. Other tests cover the shelf's colour lock and the
 * st8_shelf_open flag, the sixteen-switch drawer lock and its two-sided memo, and the door's kana
 * lock, which saves the clear.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class Stage08Tests
	{
		static string[] Route(string r) { return r.Split('|'); }

		static string[] Taps(string name, int n) { return Enumerable.Repeat("tap " + name, n).ToArray(); }

		/// <summary>
		/// color1 five times, color2 twice, color3 four times: the bottom drawer's answer. The
		/// route uses it whole, and the shelf test drops its last tap.
		/// </summary>
		static readonly string[] Colours = Taps("color1", 5).Concat(Taps("color2", 2)).Concat(Taps("color3", 4)).ToArray();

		static Play InHall(string panel)
		{
			var play = new Play("Stage08");
			play.Run("wait 2");
			// Calls the stage's OnBg01Move directly instead of walking there; after a one-second
			// wait the given panel is tapped.
			play.Game.Find<StageBehavior>().OnBg01Move();
			play.Run("wait 1", "tap " + panel);
			return play;
		}

		[Fact]
		public void PlaysToResultAndSavesProgress()
		{
			var play = new Play("Stage08");
			var lines = play.Run(Route("wait 2|" + string.Concat(Enumerable.Repeat("tap backbutton|wait 1|", 4)) + "tap leftarrow|" +
				"wait 1|tap shelf|tap shelf_top|tap pencil|tap textwindow|tap upclose|tap shelf_bottom|" + string.Join("|", Colours) + "|wait 1|tap textwindow|wait 1|tap controller|" +
				"tap textwindow|tap upclose|tap bgupclose|tap hanging_scroll|tap item2|tap birdtoy|wait 1|tap textwindow|tap textwindow|wait 1.5|" +
				"tap textwindow|wait 0.1|tap upclose|tap switch1|tap switch4|tap switch6|tap switch7|tap switch10|tap switch11|tap switch14|" +
				"tap switch15|wait 1|tap textwindow|wait 1|tap textwindow|wait 0.1|tap memo_front|tap upclose|tap bgupclose|tap courtyard|wait 1|" +
				"tap item1|tap whetstone|tap textwindow|wait 1|tap textwindow|wait 0.1|tap upclose|tap corridor|wait 1|tap corridor_west|wait 1|" +
				"tap hall_west|wait 1|tap top|tap item1|tap top_hole|wait 2.5|tap textwindow|wait 0.1|tap entrance|wait 1|tap door|tap dial1|" +
				"tap dial1|tap dial2|tap dial2|tap dial3|tap dial3|wait 1|tap textwindow|wait 5"));
			Assert.Contains("items: 研いだ鉛筆 葉っぱ メモ", lines);
			Assert.Contains("scene: Result", lines);
			// Opened at Home on the same data folder before the prefs are read.
			new Play("Home", play.Data);
			Assert.Equal(1, PlayerPrefs.GetInt("stage8_clear"));
			Assert.Equal(1, PlayerPrefs.GetInt("stage9_release"));
		}
	
		[Fact]
		public void ShelfDrawersOpenOnlyWhenTheirChecksAllow()
		{
			var play = InHall("shelf");
			play.Run("tap shelf_top");
			Assert.True(play.Active("shelf_top_open"));
			// The first tap on the bottom drawer opens its lock close-up as a nested room.
			Assert.Contains("room: 広間南 > 広間南の棚下ロック", play.Run("tap shelf_bottom"));
			var wrong = play.Run(Colours.SkipLast(1).Append("wait 2").ToArray());
			Assert.DoesNotContain("sound: lock_open", wrong);
			// One colour tap short, the lock leaves st8_shelf_open false.
			Assert.False(Session.GetBool("st8_shelf_open"));
			play.Run("tap color3", "wait 1", "tap textwindow", "wait 1");
			Assert.True(play.Active("shelf_bottom_open"));
			play.Run("tap bgupclose", "tap shelf");
			Assert.False(play.Active("shelf_bottom_open"));
			// After leaving, the drawer shows closed, but with the flag set a tap opens it without
			// the lock close-up.
			Assert.DoesNotContain("room: 広間南 > 広間南の棚下ロック", play.Run("tap shelf_bottom"));
			Assert.True(play.Active("shelf_bottom_open"));
		}

		[Fact]
		public void DrawerLockOpensOnItsSixteenSwitchesAndTheMemoTurnsOver()
		{
			var play = InHall("hanging_scroll");
			// Switch taps toggle: switch2 is tapped once too often, and the printed pattern has
			// ones at positions 1, 2, 4, 6, 7, 10, 11, 14 and 15.
			var wrong = play.Run(Route("tap switch2|tap switch1|tap switch4|tap switch6|tap switch7|tap switch10|tap switch11|tap switch14|tap switch15|wait 2"));
			Assert.Contains("drawer lock: 1101011001100110", wrong);
			Assert.DoesNotContain("sound: lock_open", wrong);
			// Tapping switch2 again turns it off, which leaves the route's set of switches and
			// opens the lock.
			Assert.Contains("sound: lock_open", play.Run("tap switch2"));
			Assert.Contains("closeup: メモ", play.Run("wait 1", "tap textwindow", "wait 1"));
			Assert.Contains("memo picture: item_8_notes", play.Run("tap textwindow", "wait 0.1", "tap memo_front"));
			// memo_front and memo_back switch the memo's picture between its two sides.
			Assert.Contains("memo picture: item_8_notes_02", play.Run("tap memo_back"));
			// Coming back, the drawer is printed as "-".
			Assert.Contains("drawer: -", play.Run("tap upclose", "tap bgupclose", "tap hanging_scroll"));
		}

		[Fact]
		public void DoorKanaLockSavesTheClearOnItsAnswerAndTheDoorMoves()
		{
			var play = new Play("Stage08");
			play.Run("wait 2", "tap door");
			// Two dial1, two dial2 and one dial3 tap print "みやぜ", which is not the answer.
			var wrong = play.Run(Taps("dial1", 2).Concat(Taps("dial2", 2)).Append("tap dial3").Append("wait 2").ToArray());
			Assert.Contains("door lock: みやぜ", wrong);
			Assert.DoesNotContain(wrong, l => l.StartsWith("prefs:") || l == "sound: lock_open");
			// One more dial3 tap is the answer, and stage8_clear is saved by this tap itself.
			Assert.Contains("prefs: stage8_clear = 1", play.Run("tap dial3"));
			Assert.Contains("door: -3 x1.2", play.Run("wait 1", "tap textwindow", "wait 1.5"));
		}
	}
}
