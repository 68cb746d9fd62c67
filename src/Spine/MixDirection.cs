namespace Spine
{
	/// <summary>
	/// Two mix directions, In and Out, for blending.
	/// </summary>
	public enum MixDirection
	{
		In, Out
	}
}
