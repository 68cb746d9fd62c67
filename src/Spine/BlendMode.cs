namespace Spine
{
	/// <summary>
	/// Lists the four blend modes: normal, additive, multiply and screen.
	/// </summary>
	public enum BlendMode
	{
		Normal, Additive, Multiply, Screen
	}
}
