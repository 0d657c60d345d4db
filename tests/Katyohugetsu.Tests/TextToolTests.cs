/*
 * Runs AAFQMenu's textget and textinit on the Stage02 text window. textget must write every text
 * of every level, in the asset's order, to out.txt in the data folder. textinit must swap
 * translated lines while untranslated lines stay Japanese.
 */
using System;
using System.IO;
using System.Linq;
using EscapeSystem.TextDataAsset;
using Example;
using UI;
using Xunit;

namespace Katyohugetsu.Tests
{
	public class TextToolTests
	{
		[Fact]
		public void TextgetWritesEveryStoryTextToOutTxt()
		{
			var play = new Play("Stage02");
			var window = play.Game.Find<UITextWindow>();
			AAFQMenu.textget(window);
			var texts = window.GetData.GetLevelList.SelectMany(l => l.textdatas).SelectMany(t => t.dataobjs).Select(d => d.text);
			Assert.Equal(texts, File.ReadAllLines(Path.Combine(play.Data, "out.txt")));
			Assert.Contains("包みが紐で吊るされている。", texts);
		}

		[Fact]
		public void TextinitSwapsTheLinesTranslatedForChinese()
		{
			var play = new Play("Stage02");
			var window = play.Game.Find<UITextWindow>();
			// Its own copy of the texts: the shared one stays Japanese for the other tests.
			Build.Set(window, "data", TextDataAssetData.Load(Path.Combine(AppContext.BaseDirectory, "Data", "Text")));
			// Runs on the private copy placed in the window's data field.
			AAFQMenu.textinit(window);
			Assert.Contains("text: 包みが紐で吊るされている。", play.Run("wait 2", "tap parcel"));
			// The parcel's line has no translation and stays Japanese, while the locked door's
			// line comes out in Chinese.
			Assert.Contains("text: 门上了锁。", play.Run("tap textwindow", "tap corridor", "wait 1", "tap door"));
		}
	}
}
