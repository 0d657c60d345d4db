using System.Collections;
using UnityEngine;

/// <summary>
/// Coroutine helpers usable from code that has no MonoBehaviour of its own.
/// </summary>
public static class CoroutineCommon {
	/// <summary>
	/// Runs the routines started through Start; it belongs to the current scene and stops with it.
	/// </summary>
	class Runner : MonoBehaviour { }

	static Runner runner;

	public static IEnumerator Wait(float time) {
		yield return new WaitForSeconds(time);
	}

	public static void Start(IEnumerator routine) {
		if (runner == null) {
			runner = new GameObject("CoroutineCommon").AddComponent<Runner>();
		}
		runner.StartCoroutine(routine);
	}
}
