/*
 * Plays Stage03 through Play. A full route reaches the clear and checks the saved prefs. Other
 * tests check the flower slot lock, the bird that only takes food from a cut bag, and the shelf
 * that reopens when the session flag st3_shelf_open is set.
 */
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class Stage03Tests
	{
		/// <summary>
		/// The route also carries the flower code: slot1 three taps, slot2 two, slot3 four, slot4
		/// one.
		/// </summary>
		static readonly string[] route = (
			"wait 2|tap backbutton|wait 1|tap leftarrow|wait 1|tap feed_bag|tap textwindow|tap upclose|tap item2|tap item2|tap item1|" +
			"tap bag_closed|wait 1|tap textwindow|wait 0.5|tap upclose|tap courtyard|wait 1|tap item2|tap bird_on_key|wait 1|tap textwindow|" +
			"tap textwindow|wait 0.5|tap shelf_key|tap textwindow|tap upclose|tap leftarrow|wait 1|tap shelf|tap item1|tap shelf_lock|wait 1.5|" +
			"tap textwindow|wait 1|tap flower|tap textwindow|tap upclose|tap bgupclose|tap courtyard|wait 1|tap corridor|wait 1|tap vase|" +
			"tap item1|tap vase_empty|tap slot1|tap slot1|tap slot1|tap slot2|tap slot2|tap slot3|tap slot3|tap slot3|tap slot3|tap slot4|" +
			"wait 1.5|tap textwindow|wait 0.5|tap cloth|tap textwindow|tap upclose|tap bgupclose|tap item1|tap door_handle|wait 1.5|" +
			"tap textwindow|wait 2|tap textwindow|wait 3").Split('|');

		[Fact]
		public void PlaysToTheClearAndSavesProgress()
		{
			var play = new Play("Stage03");
			Assert.Contains("clear: shown", play.Run(route));
			new Play("Stage03", play.Data);
			Assert.Equal(1, PlayerPrefs.GetInt("stage3_clear"));
			Assert.Equal(1, PlayerPrefs.GetInt("stage4_release"));
		}

		[Fact]
		public void FlowerLockOpensTheBoxOnlyOnItsAnswer()
		{
			var play = new Play("Stage03");
			// The box close-up stays open under the text window, so the slot taps that follow
			// reach its lock.
			Assert.Contains("text: 開かない。", play.Run("wait 2", "tap vase", "tap box_closed"));
			// slot4 is tapped twice first. The taps below bring the other slots to their answer,
			// and slot4 is then the only slot off.
			play.Run("tap textwindow", "tap slot4", "tap slot4", "tap slot1", "tap slot1", "tap slot1", "tap slot2", "tap slot2", "tap slot3", "tap slot3", "tap slot3");
			Assert.DoesNotContain("sound: lock_open", play.Run("tap slot3", "wait 2"));
			Assert.True(play.Active("box_closed"));
			// Four more slot4 taps make six in all, which lands where one tap does: the slots wrap
			// after five taps.
			Assert.Contains("text: 開いた！", play.Run("tap slot4", "tap slot4", "tap slot4", "tap slot4", "wait 1.5"));
			play.Run("tap textwindow", "wait 0.5");
			Assert.True(play.Active("box_opened"));
			play.Run("tap bgupclose");
			// Leaving the close-up shows the box closed again.
			Assert.True(play.Active("box_closed"));
		}

		[Fact]
		public void BirdTakesTheFoodOnlyFromACutBag()
		{
			var play = new Play("Stage03");
			play.Run("wait 2");
			play.Manager.GetItem.ItemGet("item_3_feed_1", "餌袋", false);
			// While the bag is uncut, the bird does not react and the key close-up cannot be
			// reached.
			Assert.DoesNotContain("sound: st_3_bird", play.Run("tap backbutton", "wait 1", "tap item2", "tap bird_on_key", "wait 1"));
			Assert.DoesNotContain("closeup: 棚下の鍵", play.Run("tap shelf_key"));
			// Cuts the bag as the route does, then closes the close-up before trying the bird
			// again.
			play.Run("tap item2", "tap item1", "tap bag_closed", "wait 1", "tap textwindow", "wait 0.5", "tap upclose");
			Assert.Contains("sound: st_3_bird", play.Run("tap item2", "tap bird_on_key", "wait 1"));
			Assert.Contains("closeup: 棚下の鍵", play.Run("tap textwindow", "tap textwindow", "wait 0.5", "tap shelf_key"));
		}

		[Fact]
		public void ShelfOpenedOnceReopensWithoutTheKey()
		{
			var play = new Play("Stage03");
			play.Run("wait 2", "tap backbutton", "wait 1", "tap leftarrow", "wait 1", "tap shelf");
			Assert.Contains("text: 開かない。", play.Run("tap shelf_lock"));
			// With this session flag set, the shelf lock opens without the key.
			Session.SetBool("st3_shelf_open", true);
			play.Run("tap textwindow", "tap shelf_lock");
			Assert.True(play.Game.Find("flower").activeInHierarchy);
			play.Run("tap bgupclose", "tap shelf");
			// Leaving and coming back shows the shelf closed with the flower hidden, even though
			// the flag stays set.
			Assert.False(play.Game.Find("flower").activeInHierarchy);
		}
	}
}
