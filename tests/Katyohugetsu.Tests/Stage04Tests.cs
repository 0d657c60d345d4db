/*
 * Plays Stage04 through Play. A full route reaches the clear and checks the saved prefs. Other
 * tests cover the six-button door lock, where a wait after each press lets the button's bounce
 * end, and the needle and thread pair. They also cover the sewing box, which closes when left and
 * reopens without the stone.
 */
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class Stage04Tests
	{
		static readonly string[] route = (
			"wait 2|tap nail_puller|tap textwindow|tap upclose|tap towel|tap textwindow|wait 0.5|tap upclose|tap backbutton|wait 1|" +
			"tap backbutton|wait 1|tap item1|tap shishiodoshi|wait 1.5|tap stone|tap textwindow|tap upclose|tap corridor|wait 1|" +
			"tap sewing_box|tap item1|tap box_closed|wait 1.5|tap textwindow|wait 0.5|tap yarn|tap yarn|tap yarn|tap textwindow|tap upclose|" +
			"tap pincushion|tap textwindow|tap item1|tap needle|tap textwindow|tap upclose|tap item2|tap item2|tap towel_front|tap item1|" +
			"tap towel_back|wait 1.5|tap textwindow|wait 0.5|tap upclose|tap bgupclose|tap left_door|" + Press(3, 4, 3, 4, 1) + "tap button1|" +
			"wait 1.5|tap textwindow|wait 2|tap textwindow|wait 3").Split('|');

		/// <summary>Lock buttons, each pressed once its bounce from the last press has ended.</summary>
		static string Press(params int[] buttons)
		{
			// Press(3, 4) gives "tap button3|wait 0.5|tap button4|wait 0.5|". The trailing "|"
			// lets it be concatenated into the route string, and the route's last button1 tap
			// completes the code 3 4 3 4 1 1.
			return string.Concat(System.Array.ConvertAll(buttons, b => "tap button" + b + "|wait 0.5|"));
		}

		/// <summary>
		/// Trims the trailing "|" so Split yields no empty command.
		/// </summary>
		static string[] Presses(params int[] buttons) { return Press(buttons).TrimEnd('|').Split('|'); }

		[Fact]
		public void PlaysToTheClearAndSavesProgress()
		{
			var play = new Play("Stage04");
			Assert.Contains("clear: shown", play.Run(route));
			new Play("Stage04", play.Data);
			Assert.Equal(1, PlayerPrefs.GetInt("stage4_clear"));
			Assert.Equal(1, PlayerPrefs.GetInt("stage5_release"));
		}

		[Fact]
		public void DoorLockWaitsOnAPartialCodeAndClearsAWrongOne()
		{
			var play = new Play("Stage04");
			play.Run("wait 2", "tap backbutton", "wait 1", "tap left_door");
			// Four presses of the six-press code print no text: the lock waits for more.
			Assert.DoesNotContain(play.Run(Presses(3, 4, 3, 4)), l => l.StartsWith("text:"));
			// Leaving drops the partial code: 0 0 now is not its end.
			play.Run("tap bgupclose", "tap left_door");
			// Three presses into a fresh entry are still too few to be judged.
			Assert.DoesNotContain(play.Run(Presses(1, 1, 1)), l => l.StartsWith("text:") || l == "sound: lock_open");
			// The sixth press gets the entry judged; it is wrong, so the reset message shows.
			Assert.Contains("text: 違うようだ。最初から入れ直そう。", play.Run(Presses(1, 1, 1)));
			// Right after the message a press plays no button sound; the one-second wait below
			// lets input come back.
			Assert.DoesNotContain("sound: lock_btn", play.Run("tap textwindow", "tap button3"));
			play.Run("wait 1");
			// The full code 3 4 3 4 1 1, entered from empty, opens the lock.
			Assert.Contains("sound: lock_open", play.Run(Presses(3, 4, 3, 4, 1, 1)));
		}

		[Fact]
		public void NeedleAndThreadCombineOnlyWithEachOther()
		{
			var play = new Play("Stage04");
			play.Run("wait 2");
			play.Manager.GetItem.ItemGet("item_4_sewing_needle_1", "糸", false);
			play.Manager.GetItem.ItemGet("item_4_sewing_needle_2", "針", false);
			play.Manager.GetItem.ItemGet("item_4_cloth", "手ぬぐい", false);
			// Items are in grant order: item1 is the thread, item2 the needle, item3 the towel.
			// Using the towel on the thread close-up gives no text.
			Assert.DoesNotContain(play.Run("tap item1", "tap item1", "tap item3", "tap thread"), l => l.StartsWith("text:"));
			var made = play.Run("tap item2", "tap thread");
			Assert.Contains("text: 針に糸を通した。", made);
			// The needle and thread merge into one item, leaving two entries.
			Assert.Contains("items: 針糸 手ぬぐい", made);
		}

		[Fact]
		public void SewingBoxClosesOnLeavingAndReopensWithoutTheStone()
		{
			var play = new Play("Stage04");
			play.Run("wait 2");
			play.Manager.GetItem.ItemGet("item_4_stone", "ピース", false);
			// Uses the stone (item1) on the closed box; the waits cover its opening animation and
			// text.
			play.Run("tap backbutton", "wait 1", "tap sewing_box", "tap item1", "tap box_closed", "wait 1.5", "tap textwindow", "wait 0.5");
			Assert.True(play.Active("box_opened"));
			play.Run("tap bgupclose", "tap sewing_box");
			Assert.True(play.Active("box_closed"));
			play.Run("tap box_closed");
			// Once opened, the box opens on a tap without the stone, which was used up on the
			// first opening.
			Assert.True(play.Active("box_opened"));
		}
	}
}
