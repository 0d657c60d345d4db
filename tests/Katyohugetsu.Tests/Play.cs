using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;

// The engine and the game keep static state: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Katyohugetsu.Tests
{
	/// <summary>A game started at a scene on a fresh data folder (an app's first run); Run plays commands, returning what they printed.</summary>
	public class Play
	{
		public readonly Game Game;
		public readonly string Data;

		public Play(string scene, string data = null)
		{
			Data = data ?? Directory.CreateTempSubdirectory().FullName;
			Session.AllDelete();
			Game = new Game(Data, (System.Action<string>)null);
			Game.Load(scene);
		}

		public List<string> Run(params string[] commands) { return commands.SelectMany(Game.Run).ToList(); }

		public BaseGameManager Manager { get { return Game.Find<BaseGameManager>(); } }

		public bool Active(string name) { return Game.Find(name).activeSelf; }
	}
}
