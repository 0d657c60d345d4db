using UnityEngine;

/// <summary>
/// UniWebView orientations, for setting in <see cref="UniWebView"/> component.
/// </summary>
public enum UniWebViewOrientation {
    /// <summary>
    /// Portrait orientation.
    /// </summary>
    Portrait,
    /// <summary>
    /// Landscape orientation.
    /// </summary>
    LandScape
}

/// <summary>
/// Edges that a webview may transition from. Useful when showing or hiding webview.
/// </summary>
public enum UniWebViewTransitionEdge {
    /// <summary>
    /// No edge.
    /// </summary>
    None,
    /// <summary>
    /// Transit from top edge.
    /// </summary>
    Top,
    /// <summary>
    /// Transit from left edge.
    /// </summary>
    Left,
    /// <summary>
    /// Transit from bottom edge.
    /// </summary>
    Bottom,
    /// <summary>
    /// Transit from right edge.
    /// </summary>
    Right
}
