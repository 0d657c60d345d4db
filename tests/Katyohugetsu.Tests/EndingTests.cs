/*
 * Plays the ending from the Result scene up to its row of buttons, checking after every wait that
 * each text and the buttons appear no earlier and no later than their step. It then checks what
 * the review, mail, select and home buttons do.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class EndingTests
	{
		// Each step: commands, then what they show (null: no text or buttons yet), so every wait is checked from both sides.
		static readonly (string commands, string shows)[] ending =
		{
			("wait 3.9", null), ("wait 0.2", "text: 玄関の扉が開いた。"), ("tap textwindow", "sound: weed"),
			("wait 1.9", null), ("wait 0.2", "text: 草の揺れる音がする。"), ("tap textwindow|wait 0.9", null),
			("wait 0.2", "text: 蝉が鳴いている。"), ("tap textwindow", "sound: result"), ("wait 0.4", null),
			("wait 0.2", "text: ついに外へ脱出した！"), ("tap textwindow|wait 2.9", null), ("wait 0.2", "buttons: review notreview home select mail"),
		};

		static Play ToButtons()
		{
			var play = new Play("Result");
			foreach (var (commands, shows) in ending)
			{
				// A step's commands are split on '|' and run together. A null step fails on any
				// buttons line, or on any text line other than "text: -".
				List<string> lines = play.Run(commands.Split('|'));
				if (shows == null) Assert.DoesNotContain(lines, l => l.StartsWith("text: ") && l != "text: -" || l.StartsWith("buttons: "));
				else Assert.Contains(shows, lines);
			}
			return play;
		}

		[Fact]
		public void TextsInOrderThenReviewMailAndSelect()
		{
			var play = ToButtons();
			Assert.Equal(new[] { "prefs: レビュー = 1", "url: https://play.google.com/store/apps/details?id=com.example.katyohugetsu",
				"url: mailto:bugreport@studio.example?subject=android%201.0.1%20%E8%84%B1%E5%87%BA%E8%8A%B1%E9%B3%A5%E9%A2%A8%E6%9C%88%EF%BC%9A%E4%B8%8D%E5%85%B7%E5%90%88%E5%A0%B1%E5%91%8A" },
				play.Run("tap review", "tap mail").Where(l => l.StartsWith("prefs:") || l.StartsWith("url:")));
			Assert.Contains("scene: Select", play.Run("tap select", "wait 2"));
		}

		[Fact]
		public void HomeThenASecondTapLoadsHomeOnly()
		{
			var play = ToButtons();
			var lines = play.Run("tap home", "tap select", "wait 2");
			// Tapping select after home must not load a second scene, so there is exactly one
			// scene line and it is Home.
			Assert.Single(lines, l => l.StartsWith("scene"));
			Assert.Contains("scene: Home", lines);
		}
	}
}
