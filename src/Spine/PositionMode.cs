namespace Spine
{
	/// <summary>
	/// Position is given either as a fixed value or a percent.
	/// </summary>
	public enum PositionMode {
		Fixed, Percent
	}
}
