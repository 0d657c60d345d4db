using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 子オブジェクトを自身のオン/オフに追従させる
/// </summary>
public class EnableInChild : MonoBehaviour
{
	#region property

	/// <summary>
	/// 追従先
	/// </summary>
	[SerializeField] Image self = null;
	/// <summary>
	/// 追従対象
	/// </summary>
	[SerializeField] TextMeshProUGUI child = null;
	#endregion

	#region Private
	void Update()
    {
		if (child != null)
		{
			// Polled every frame. self must be assigned whenever child is.
			child.enabled = self.enabled;
		}
	}
    #endregion
}
