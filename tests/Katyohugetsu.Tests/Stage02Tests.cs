/*
 * Plays Stage02 through Play. One test follows a full route to the clear and reads the saved prefs
 * back. The others grant an item through the manager's ItemGet and check single puzzles, close-up
 * stacking, disabled colliders and the opening event lock.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class Stage02Tests
	{
		/// <summary>
		/// The full walkthrough, split on "|". Its waits let animations and locks end, and dropping
		/// one can make the next tap be ignored.
		/// </summary>
		static readonly string[] route = (
			"wait 2|tap parcel|tap textwindow|tap leftarrow|wait 1|tap scissors|tap textwindow|tap upclose|tap item1|tap rope1|wait 1|" +
			"tap rope2|wait 1|tap courtyard|wait 1|tap parcel|wait 1.5|tap textwindow|tap textwindow|wait 1|tap textwindow|wait 0.5|" +
			"tap parcel_closed|wait 1.5|tap textwindow|tap textwindow|wait 0.5|tap upclose|tap item2|tap item2|tap box_closed|" +
			"tap color1|tap color1|tap color1|tap color2|tap color3|wait 1|tap color3|wait 1.5|tap textwindow|wait 0.5|tap box_opened|" +
			"tap textwindow|tap upclose|tap corridor|wait 1|tap backbutton|wait 1|tap corridor|wait 1|tap item2|tap door|wait 1.5|" +
			"tap textwindow|wait 3|tap textwindow|wait 3").Split('|');

		[Fact]
		public void PlaysToTheClearAndSavesProgress()
		{
			var play = new Play("Stage02");
			Assert.Contains("clear: shown", play.Run(route));
			// The prefs are read back only after a new Play is started on the same data folder, as
			// a restarted app would be.
			new Play("Stage02", play.Data);
			Assert.Equal(1, PlayerPrefs.GetInt("stage2_clear"));
			Assert.Equal(1, PlayerPrefs.GetInt("stage3_release"));
		}

		static Play WithItem(string picture, string item)
		{
			var play = new Play("Stage02");
			play.Run("wait 2");
			// Places the item straight into the item box, skipping the pickup sequence; the
			// earlier wait lets the stage accept taps.
			play.Manager.GetItem.ItemGet(picture, item, false);
			return play;
		}

		[Fact]
		public void ColourLockOpensTheBoxOnlyOnItsAnswer()
		{
			var play = WithItem("item_box_02", "箱");
			play.Run("tap item1", "tap item1", "tap box_closed");
			// The answer needs color3 twice, as in the route; these five taps stop one short, so
			// neither text nor close-up appears.
			var wrong = play.Run("tap color1", "tap color1", "tap color1", "tap color2", "tap color3", "wait 2");
			Assert.DoesNotContain(wrong, l => l.StartsWith("text:") || l.StartsWith("closeup:"));
			Assert.True(play.Active("box_closed"));
			Assert.Contains("text: 開いた！", play.Run("tap color3", "wait 1.5"));
			Assert.Contains("closeup: 箱", play.Run("tap textwindow", "wait 0.5"));
			Assert.True(play.Active("box_opened"));
			Assert.False(play.Active("box_closed"));
		}

		[Fact]
		public void ItemBoxSelectsOnFirstTapAndOpensOnSecond()
		{
			var play = WithItem("item_2_scissors", "ハサミ");
			// A first tap on an item slot only selects it; the second opens its close-up and
			// clears the selection.
			var first = play.Run("tap item1");
			Assert.Contains("selected: ハサミ", first);
			Assert.DoesNotContain(first, l => l.StartsWith("closeup:"));
			var second = play.Run("tap item1");
			Assert.Contains("closeup: ハサミ", second);
			Assert.Contains("selected: -", second);
		}

		[Fact]
		public void CloseGoesBackToThePreviousCloseUpAndAllCloseToTheRoom()
		{
			var play = WithItem("item_box_02", "箱");
			Assert.Contains("closeup: 箱のロック", play.Run("tap item1", "tap item1", "tap box_closed"));
			Assert.Contains("closeup: 箱", play.Run("tap upclose"));
			play.Run("tap box_closed");
			// AllClose empties the whole close-up stack, where upclose steps back only one level.
			play.Manager.GetUpScreen.AllClose();
			Assert.Contains("closeup: -", play.Run("wait 0.1"));
			play.Manager.GetUpScreen.Show(false, "箱");
			play.Manager.GetUpScreen.SelectShow("none");
			// After these calls box_closed is inactive in the hierarchy, and a room tap gets its
			// text again.
			Assert.False(play.Game.Find("box_closed").activeInHierarchy);
			Assert.Contains("text: 包みが紐で吊るされている。", play.Run("tap parcel"));
		}

		[Fact]
		public void ObjectWhoseColliderWentOffCannotBeTappedAgain()
		{
			var play = WithItem("item_2_scissors", "ハサミ");
			Assert.Contains("anim parcel: down", play.Run("tap item1", "tap parcel", "wait 1.5"));
			// Releasing the event lock shows that the missing sound comes from the parcel's
			// disabled collider, not from a lock left over from the animation.
			play.Manager.EventLock(false, true);
			Assert.DoesNotContain("sound: scissors", play.Run("tap parcel"));
		}

		[Fact]
		public void EventLockIgnoresTaps()
		{
			var play = new Play("Stage02");
			// Within the first two seconds the stage's event lock drops both taps.
			Assert.DoesNotContain(play.Run("tap parcel", "tap leftarrow"), l => l.StartsWith("text:") || l == "sound: btn_move");
			Assert.Contains("text: 包みが紐で吊るされている。", play.Run("wait 2", "tap parcel"));
		}
	}
}
