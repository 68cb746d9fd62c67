namespace Spine
{
	/// <summary>
	/// Anything that can be advanced by a parameterless Update call.
	/// </summary>
	public interface IUpdatable
	{
		void Update();
	}
}
