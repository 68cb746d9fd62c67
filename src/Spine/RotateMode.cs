namespace Spine
{
	/// <summary>
	/// Three rotate modes: Tangent, Chain and ChainScale.
	/// </summary>
	public enum RotateMode {
		Tangent, Chain, ChainScale
	}
}
