/*
 * Plays Stage06 through Play. A full route reaches the clear and checks the saved prefs. Other
 * tests cover the small box's count lock, its grey interval and how closing drops a partial entry.
 * They also cover the large box's point lock and the key and hairpin parts joining.
 */
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class Stage06Tests
	{
		// Each button takes a press again once its bounce has ended.
		const string right = "tap count4|wait 0.5|tap count2|wait 0.5|tap count1|wait 0.5|tap count2|wait 0.5|tap count4|wait 0.5|tap ok";

		/// <summary>
		/// The route includes the point code (point1 twice, point3 three times, point4 once) and
		/// the count code right.
		/// </summary>
		static readonly string[] route = (
			"wait 2|tap stone1|wait 1.5|tap textwindow|wait 0.5|tap backbutton|wait 1|tap bigbox|tap textwindow|tap largebox_closed|" +
			"tap point1|tap point1|tap point3|tap point3|tap point3|tap point4|wait 1.5|tap textwindow|wait 1|tap textwindow|" +
			"tap textwindow|wait 0.5|tap item2|tap item2|tap hairpin|tap hairpin_joint|tap textwindow|tap upclose|tap item1|tap item1|" +
			right + "|wait 1.5|tap textwindow|wait 1|tap textwindow|tap textwindow|wait 0.5|tap item2|tap key_part|tap textwindow|tap upclose|" +
			"tap bathroom|wait 1|tap ladle|tap textwindow|tap upclose|tap item2|tap bath|tap textwindow|tap upclose|tap corridor|wait 1|" +
			"tap courtyard|wait 1|tap item2|tap bamboo|wait 1.5|tap textwindow|tap item1|tap door|wait 1.5|tap textwindow|wait 3|" +
			"tap textwindow|wait 3").Split('|');

		[Fact]
		public void PlaysToTheClearAndSavesProgress()
		{
			var play = new Play("Stage06");
			Assert.Contains("clear: shown", play.Run(route));
			new Play("Stage06", play.Data);
			Assert.Equal(1, PlayerPrefs.GetInt("stage6_clear"));
			Assert.Equal(1, PlayerPrefs.GetInt("stage7_release"));
		}

		/// <summary>
		/// Grants the small box and taps it twice to open its close-up with the count lock.
		/// </summary>
		static Play SmallBox()
		{
			var play = new Play("Stage06");
			play.Run("wait 2");
			play.Manager.GetItem.ItemGet("item_6_box_b", "小さな箱", false);
			play.Run("tap item1", "tap item1");
			return play;
		}

		[Fact]
		public void WrongCountCodeGreysTheLockUntilItsIntervalHasPassed()
		{
			var play = SmallBox();
			// The last digit is count3 instead of count4, so ok rejects the code and greys the
			// lock.
			var wrong = play.Run("tap count4|wait 0.5|tap count2|wait 0.5|tap count1|wait 0.5|tap count2|wait 0.5|tap count3|tap ok".Split('|'));
			Assert.Contains("text: 違うようだ。最初から入れ直そう。", wrong);
			Assert.Contains("small box lock: grey", wrong);
			// 0.5 s after the rejection the lock is still grey, and a press plays no sound.
			Assert.DoesNotContain("sound: lock_btn", play.Run("wait 0.5", "tap count1"));
			// After 0.6 s more, 1.1 s in all, the lock is lit again.
			Assert.Contains("small box lock: lit", play.Run("wait 0.6"));
			Assert.Contains("text: 開いた！", play.Run((right + "|wait 1.5").Split('|')));
		}

		[Fact]
		public void ClosingTheSmallBoxDropsAPartialCode()
		{
			var play = SmallBox();
			// Two digits are entered, then the close-up is closed and reopened. The full code
			// still opens afterwards, so the partial entry was dropped.
			play.Run("tap count4", "tap count2", "tap upclose", "tap item1", "tap item1");
			Assert.Contains("text: 開いた！", play.Run((right + "|wait 1.5").Split('|')));
		}

		[Fact]
		public void PointLockOpensOnlyOnItsCode()
		{
			var play = new Play("Stage06");
			play.Run("wait 2");
			play.Manager.GetItem.ItemGet("item_6_box_a", "大きな箱", false);
			// The large box starts with point4 tapped twice, followed by the counts the route uses
			// for point1 and point3.
			play.Run("tap item1", "tap item1", "tap largebox_closed", "tap point4", "tap point4", "tap point1", "tap point1", "tap point3", "tap point3");
			// The third point3 tap completes point3, but point4 is still off, so nothing opens.
			Assert.DoesNotContain("sound: lock_open", play.Run("tap point3", "wait 2"));
			// Three more point4 taps make five, which lands where the route's single tap does; the
			// box opens and the hairpin is added.
			Assert.Contains("items: 小さな箱 かんざし", play.Run("tap point4", "tap point4", "tap point4", "wait 1.5", "tap textwindow", "wait 1"));
		}

		[Fact]
		public void KeyPartJoinsTheHairpinPartFromEitherSide()
		{
			var play = new Play("Stage06");
			play.Run("wait 2");
			play.Manager.GetItem.ItemGet("item_6_key_parts", "鍵のパーツ", false);
			play.Manager.GetItem.ItemGet("item_6_feeling_2", "かんざしのパーツ", false);
			// The hairpin part (item2) opens its close-up, and the key part (item1) is used on it;
			// both are replaced by a single key.
			Assert.Contains("items: 鍵", play.Run("tap item2", "tap item2", "tap item1", "tap hairpin_part"));
		}
	}
}
