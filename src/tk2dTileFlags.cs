using System;

/// <summary>
/// The flags use bits 24 to 26, leaving the low 24 bits of a tile value free.
/// </summary>
[Flags]
/// <summary>
/// Tile flags (top 8 bits).
/// </summary>
public enum tk2dTileFlags
{
    /// <summary>
    /// No flags. Default.
    /// </summary>
    None = 0,
    /// <summary>
    /// X flip flag.
    /// </summary>
    FlipX = 1 << 24,
    /// <summary>
    /// Y flip flag.
    /// </summary>
    FlipY = 1 << 25,
    /// <summary>
    /// 90 degress rotate flag.
    /// </summary>
    Rot90 = 1 << 26,
}
