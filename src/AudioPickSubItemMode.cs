 using UnityEngine;


/// <summary>
/// Ways of choosing which sub-items play; each member's note gives the behaviour.
/// </summary>
public enum AudioPickSubItemMode
{
	Disabled,//何も出さない
	Random,//ランダム
	RandomNotSameTwice,//ランダム（連続して同じ音が鳴らない）
	Sequence,//順番に消化する（シーケンス）
	SequenceWithRandomStart,//ランダムで選んだアイテムからを順番に放出
	AllSimultaneously,//全てを再生（シンクロ可能かどうかはクリップ設定に依存）
	TwoSimultaneously,//２つ（シンクロ後）を再生（シンクロ可能かどうかはクリップ設定に依存）
	StartLoopSequenceWithFirst,//一番最初にループ始動再生
	RandomNotSameTwiceOddsEvens//ランダム（連続して同じ音が鳴らない）２個がシンクロ再生
}

public enum AudioSubItemType
{
	Clip,
	Item
}
