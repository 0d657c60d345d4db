///**
// * Five 広告インターフェース.
// */
public interface FiveAdInterface {
	FiveAdListener GetListener ();

	void SetListener (FiveAdListener listener);

	string GetSlotId ();

	bool IsSoundEnabled ();

	void EnableSound (bool enabled);

	FiveAdState GetState ();

	/// <summary>
	/// LoadAd returns nothing; its outcome is read through GetState or the listener set with
	/// SetListener.
	/// </summary>
	void LoadAd ();
}
