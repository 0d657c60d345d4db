using UI;
using UnityEngine;

/// <summary>
/// 現在地を表示するパネル
/// </summary>
public class LocationBar : MonoBehaviour, IUIObject
{
	/// <summary>
	/// Filled once in Init. The label does not follow later background moves.
	/// </summary>
	[SerializeField] UILabel label = null;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(BaseGameManager _manager)
	{
		//ラベルに現在地の背景名を入れる
		label.text = _manager. GetBgObj. GetBgName;
	}
}
