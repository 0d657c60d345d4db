/// <summary>
/// Fade whose mask cutout is driven by a range, readable back through Range.
/// </summary>
public interface IFade
{
	void UpdateMaskCutout(float range);

	float Range { get; }
}
