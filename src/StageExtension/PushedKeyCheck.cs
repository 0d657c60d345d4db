using System.Collections.Generic;

namespace StageExtension {
	/// <summary>
	/// Receives a lock's whole input after each change.
	/// </summary>
	public delegate void PushedKeyCheck(List<int> values);
}
