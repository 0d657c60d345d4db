/// <summary>
/// Callback type taking a single int, rotecount, and returning nothing.
/// </summary>
public delegate void onRotationCheck(int rotecount);
