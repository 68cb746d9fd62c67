namespace Spine
{
	/// <summary>
	/// Three wrap modes: mirrored repeat, clamp to edge, and repeat.
	/// </summary>
	public enum TextureWrap
	{
		MirroredRepeat, ClampToEdge, Repeat
	}
}
