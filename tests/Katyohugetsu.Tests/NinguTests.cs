/*
 * Checks the UINingu bar inside a running Stage02 game. Stage registers a loader that adds a
 * hidden close-up and a well collider tagged "ningu", plays two seconds, and hooks the bar's move
 * and release events into the events list. Each test then plays text commands through Play.Run and
 * asserts on the printed lines, on that list, or on a Probe. A Probe samples a condition every
 * frame, because a drag spans several frames within one command.
 */
using System.Collections.Generic;
using EscapeSystem;
using Example;
using Example.Scenes;
using UnityEngine;
using Xunit;

namespace Katyohugetsu.Tests
{
	/// <summary>Records each frame whether the probe held (a drag runs over several frames inside one command).</summary>
	public class Probe : MonoBehaviour
	{
		public System.Func<bool> probe;
		public bool seen;
		/// <summary>
		/// ORing keeps seen true once any frame matched, so a state that lasts only part of the
		/// drag is still caught. probe must be set before the first Update runs.
		/// </summary>
		void Update() { seen |= probe(); }
	}

	public class NinguTests
	{
		/// <summary>
		/// Filled only by Stage's two handlers as "move &lt;hit&gt; &lt;item&gt;" or "release
		/// &lt;hit&gt; &lt;item&gt;". xUnit builds a new instance per test, so it starts empty in
		/// each one.
		/// </summary>
		readonly List<string> events = new List<string>();
		UINingu bar;

		/// <summary>Stage02 (its variant under the same name, for the stage's texts) plus what a ninja-tool stage holds: the tool's close-up and a `ningu`-tagged well in 中庭南.</summary>
		Play Stage(bool gettool = true)
		{
			var play = new Play("Stage02");
			// The loader runs inside "load Stage02", so the extra objects exist before the bar is
			// looked up below.
			play.Game.Register("Stage02", () =>
			{
				Stage02Scene.Load();
				var up = Build.Add<UpObj>("火遁(忍具)", Host.Find("Stage02").GetComponent<BaseGameManager>().GetUpScreen.transform);
				up.uptag = up.name;
				up.uptype = UpObj.UpObjType.Item;
				// Starts hidden; the pickup test expects it to come up as the "火遁(忍具)" close-up.
				up.gameObject.SetActive(false);
				Build.Obj("well", Host.Find(StageConstans.BG2).transform).AddComponent<BoxCollider2D>().tag = "ningu";
			});
			// Two seconds let the stage's opening event lock pass; taps made earlier are dropped.
			play.Run("load Stage02", "wait 2");
			bar = play.Game.Find<UINingu>();
			bar.OnDragDropMove += (hit, item) => events.Add("move " + hit.name + " " + item.name);
			bar.OnDragDropRelease += (hit, item) => events.Add("release " + hit.name + " " + item.name);
			// Stage(false) leaves the tool unowned so the pickup test can grant it itself.
			if (gettool) bar[(int)UINingu.Index.火遁] = true;
			return play;
		}

		[Fact]
		public void GettingAToolShowsItsCloseUpAndTextAndOpensTheBar()
		{
			var play = Stage(false);
			bar.StartCoroutine(bar.IGetNingu(UINingu.Index.火遁, "ハサミゲット"));
			Assert.Contains("text: ハサミを手に入れた。", play.Run("wait 0.1"));
			var lines = play.Run("tap textwindow", "wait 1.5");
			Assert.Contains("closeup: 火遁(忍具)", lines);
			Assert.Contains("ninja tools: open: 火遁", lines);
			Assert.False(bar.IsPlaying);
			Assert.Contains("room: 廊下南", play.Run("tap upclose", "tap corridor", "wait 1"));
		}

		[Fact]
		public void ScrollButtonOpensAndClosesTheBarOnceEachAnimationEnds()
		{
			var play = Stage();
			Assert.Contains("ninja tools: open: 火遁", play.Run("tap scrollbutton"));
			// The open animation is still running, so this second tap is ignored and no scroll
			// sound plays.
			Assert.DoesNotContain("sound: scroll", play.Run("tap scrollbutton"));
			// After 0.5 s the animation has ended and the tap closes the bar.
			Assert.Contains("ninja tools: closed: 火遁", play.Run("wait 0.5", "tap scrollbutton"));
		}

		[Fact]
		public void DragOntoANinguObjectRaisesMoveAndRelease()
		{
			Stage().Run("drag 火遁 well");
			Assert.Equal(new[] { "move well 火遁", "release well 火遁" }, events);
		}

		[Fact]
		public void ToolGreysOffTargetAndItsReleaseDoesNothing()
		{
			var play = Stage();
			var notuse = Build.Get<UI2DSprite>(play.Game.Find("火遁").GetComponent<DragDropNingu>(), "notuse");
			var probe = play.Game.Find("well").AddComponent<Probe>();
			// Sampled every frame because a single check after the command would only see the
			// state once the drag has ended.
			probe.probe = () => notuse.enabled;
			// parcel carries no "ningu" tag, so the drag raises neither event.
			play.Run("drag 火遁 parcel");
			Assert.True(probe.seen);
			Assert.Empty(events);
		}

		[Fact]
		public void LockedBarIgnoresTapsAndDrags()
		{
			var play = Stage();
			bar.IsLock = true;
			Assert.DoesNotContain("ninja tools: open: 火遁", play.Run("tap scrollbutton", "drag 火遁 well"));
			Assert.Empty(events);
		}
	}
}
