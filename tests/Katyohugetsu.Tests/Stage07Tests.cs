/*
 * Plays Stage07 through Play. A full route reaches the clear and checks the saved prefs. Other
 * tests cover the three-dial door lock and the birdcage, whose wire the pliers cut and whose
 * leaves are taken one by one.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class Stage07Tests
	{
		/// <summary>
		/// Returns n copies of "tap name"; n of 0 gives an empty array.
		/// </summary>
		static string[] Taps(string name, int n) { return Enumerable.Repeat("tap " + name, n).ToArray(); }

		[Fact]
		public void PlaysToTheClearAndSavesProgress()
		{
			var play = new Play("Stage07");
			play.Run(("wait 2|tap binoculars|tap textwindow|tap upclose|tap backbutton|wait 1|tap item1|tap tree1|tap bgupclose|" +
				"tap pliers|tap textwindow|tap upclose|tap courtyard_west|wait 1|tap glass|tap textwindow|tap upclose|tap item2|" +
				"tap birdcage|wait 2.5|tap textwindow|tap textwindow|wait 0.1|tap backbutton|wait 1|tap item2|tap bonsai1|" +
				"tap bgupclose|tap hall_west|wait 1|tap door|tap dial1|tap dial1|tap dial1|tap dial2").Split('|'));
			// Five dial3 taps finish the door code 3 1 5 begun by the route's dial1 and dial2
			// taps.
			Assert.Contains("clear: shown", play.Run(Taps("dial3", 5).Concat(new[] { "wait 1", "tap textwindow", "wait 3.5", "tap textwindow", "wait 3" }).ToArray()));
			new Play("Stage07", play.Data);
			Assert.Equal(1, PlayerPrefs.GetInt("stage7_clear"));
			Assert.Equal(1, PlayerPrefs.GetInt("stage8_release"));
		}

		[Fact]
		public void DoorLockOpensOnlyOnItsThreeDigits()
		{
			var play = new Play("Stage07");
			play.Run("wait 2", "tap door");
			var wrong = play.Run(Taps("dial1", 3).Concat(Taps("dial2", 1)).Concat(Taps("dial3", 4)).Append("wait 2").ToArray());
			// Each tap adds one to its dial from zero: three, one and four taps print 314.
			Assert.Contains("door lock: 314", wrong);
			Assert.DoesNotContain(wrong, l => l == "sound: lock_open" || l.StartsWith("text:"));
			// A fifth dial3 tap makes 315 and opens the lock at once.
			Assert.Contains("sound: lock_open", play.Run("tap dial3"));
			Assert.Contains("text: 開いた！", play.Run("wait 1"));
			Assert.Contains("anim door: open", play.Run("tap textwindow", "wait 1"));
		}

		[Fact]
		public void PliersCutTheCageWireAndTheBirdLeavesThreeLeaves()
		{
			var play = new Play("Stage07");
			play.Run("wait 2");
			play.Manager.GetItem.ItemGet("item_7_pliers", "ペンチ", false);
			play.Run("tap backbutton", "wait 1", "tap courtyard_west", "wait 1");
			Assert.Contains("text: 鳥かごが針金で閉じられている。", play.Run("tap birdcage", "tap textwindow"));
			Assert.Contains("anim bird: 1_0", play.Run("tap item1", "tap birdcage", "wait 1"));
			Assert.False(play.Active("cage_wire"));
			Assert.Contains("text: 鳥が逃げていった。", play.Run("wait 1.5", "tap textwindow"));
			// The leaf count goes 3, 2, 1 and then "-" as each leaf is taken.
			Assert.Equal(new[] { "cage leaves: 3", "cage leaves: 2", "cage leaves: 1", "cage leaves: -" },
				play.Run("tap textwindow", "wait 0.1", "tap leaves", "tap leaves", "tap leaves").Where(l => l.StartsWith("cage")));
			// The wire is already cut, so tapping the cage again plays no cut sound.
			Assert.DoesNotContain("sound: st_7_wirecut", play.Run("tap birdcage"));
		}
	}
}
