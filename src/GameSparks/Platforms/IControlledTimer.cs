/*
 * Extends the GameSparks timer with an Update method driven by ticks supplied from outside.
 */
namespace GameSparks.Platforms
{
    public interface IControlledTimer : IGameSparksTimer
    {
        void Update(long ticks);
    }
}
