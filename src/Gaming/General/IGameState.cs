using System;

namespace SelbeVel.Gaming.General
{
    /// <summary>
    /// A state of the game, such as a menu or a level. Callers of the library implement it.
    /// </summary>
    public interface IGameState : IDisposable
    {
        void Update(float aDt);
        void Render(float aDt);
    }

}
