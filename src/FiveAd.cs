/// <summary>
/// Numeric codes for Five ad errors, formats and states; all start at 1, and the format numbers
/// skip 4 and 6.
/// </summary>
public enum FiveAdErrorCode {
	NETWORK_ERROR = 1,
	NO_CACHED_AD = 2,
	NO_FILL = 3,
	BAD_APP_ID = 4,
	STORAGE_ERROR = 5,
	INTERNAL_ERROR = 6,
	UNSUPPORTED_OS_VERSION = 7,
	INVALID_STATE = 8,
	BAD_SLOT_ID = 9,
	SUPPRESSED = 10,
}

public enum FiveAdFormat {
	INTERSTITIAL_LANDSCAPE = 1,
	INTERSTITIAL_PORTRAIT = 2,
	IN_FEED = 3,
	W320_H180 = 5,
	CUSTOM_LAYOUT = 7,
}

public enum FiveAdState {
	NOT_LOADED = 1,
	LOADING = 2,
	LOADED = 3,
	SHOWING = 4,
	CLOSED = 5,
	ERROR = 6,
}
