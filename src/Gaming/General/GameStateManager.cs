using System;

namespace SelbeVel.Gaming.General
{
    /// <summary>
    /// Runs the current game state and its entry transition.
    /// </summary>
    public class GameStateManager : IDisposable
    {
        private IGameState mState;
        private float mTransitionTime;
        private float mElapsedTime;

        public GameStateManager(IGameState aFirstState, float aTransitionTime)
        {
            mState = aFirstState;
            mTransitionTime = aTransitionTime;
        }

        /// <summary>
        /// 0 when the state enters, rising linearly with the updated time to 1 after the
        /// transition time; always 1 with no transition time.
        /// </summary>
        public float TransitionValue
        {
            get
            {
                return mElapsedTime < mTransitionTime ? mElapsedTime / mTransitionTime : 1;
            }
        }

        public void Update(float aDt)
        {
            mElapsedTime += aDt;
            mState.Update(aDt);
        }

        public void Render(float aDt)
        {
            mState.Render(aDt);
        }

        public void Dispose()
        {
            mState.Dispose();
        }
    }

}
