/// <summary>
/// Stage08's drawer states, in the order of its drawers list: closed, then open.
/// </summary>
public enum Drawer {
	Off,
	On,
}
