using UnityEngine;

/// <summary>
/// Limits a float field to [min, max] in the inspector, like Range.
/// </summary>
public class MyRangeAttribute : PropertyAttribute {
	public readonly float min;
	public readonly float max;

	public MyRangeAttribute(float min, float max) {
		this.min = min;
		this.max = max;
	}
}
