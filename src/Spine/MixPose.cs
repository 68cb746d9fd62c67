namespace Spine
{
	/// <summary>
	/// Three pose choices: Setup, Current and CurrentLayered.
	/// </summary>
	public enum MixPose
	{
		Setup, Current, CurrentLayered
	}
}
