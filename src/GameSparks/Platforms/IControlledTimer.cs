namespace GameSparks.Platforms
{
	/// <summary>
	/// Controlled Timer interface.
	/// </summary>
	public interface IControlledTimer : IGameSparksTimer
	{	
		/// <summary>
		/// Driven from outside: the caller supplies the tick count on each update.
		/// </summary>
		void Update(long ticks);
	}
}
