/// <summary>
/// Five theme choices for native Android dialogs, from device default to traditional.
/// </summary>
public enum MNAndroidDialogTheme  {
	ThemeDeviceDefaultDark,
	ThemeDeviceDefaultLight,
	ThemeHoloDark,
	ThemeHoloLight,
	ThemeTraditional
};
