/// <summary>
/// Stage08's spinning-top displays, in the order of its comas list.
/// </summary>
public enum Koma {
	回転中,
}
