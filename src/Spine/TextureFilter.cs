namespace Spine
{
	/// <summary>
	/// Seven texture filters: nearest, linear and five mipmap variants.
	/// </summary>
	public enum TextureFilter
	{
		Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
	}
}
