/// <summary>
/// Dialog outcomes: RATED, REMIND and DECLINED extend plain yes, no and closed.
/// </summary>
public enum MNDialogResult {
	YES = 0,
	NO = 1,
	RATED = 2,
	REMIND = 3,
	DECLINED = 4,
	CLOSED = 5
}
