public enum VungleGender
{
	/// <summary>
	/// None is -1, so Male takes 0 and Female 1.
	/// </summary>
	None = -1,
	Male,
	Female
}

public enum VungleAdOrientation {

	// You can set this to match the orientaion of the calling activtiy, but that can result in a locked orienation which results in a degraded User Experience.
	AutoRotate,

	// This is the default.  In this mode we match the orientation of the video ad, and show it to the user with the correct orientation.
	MatchVideo
	
};
