namespace Spine
{
	/// <summary>
	/// Names seven pixel formats, from single-channel alpha up to RGBA8888.
	/// </summary>
	public enum Format
	{
		Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
	}
}
