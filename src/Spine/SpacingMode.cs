namespace Spine
{
	/// <summary>
	/// Spacing is given as a length, a fixed value or a percent.
	/// </summary>
	public enum SpacingMode {
		Length, Fixed, Percent
	}
}
