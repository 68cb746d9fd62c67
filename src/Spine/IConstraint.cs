namespace Spine
{
	/// <summary>
	/// An updatable item that also exposes an integer Order value.
	/// </summary>
	public interface IConstraint : IUpdatable
	{
		int Order { get; }
	}
}
