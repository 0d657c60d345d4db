using UnityEngine;

namespace TweenExtension
{
	/// <summary>
	/// Plays every tween on its object forward.
	/// </summary>
	public class TweenObject : MonoBehaviour
	{
		public void PlayForward()
		{
			foreach (TweenPosition tween in GetComponents<TweenPosition>())
				tween.Play(true);
		}
	}
}
