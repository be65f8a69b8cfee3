/*
 * Implements IAppListener by running a GameStateManager that is built from the first state when
 * Start is called and disposed by End. Update turns each frame delta into state-manager updates in
 * one of three ways: one fixed step per call, whole fixed steps with a carried remainder, or
 * slices no longer than MaxTimeSlice. No update runs while focus is lost. Render clears the
 * surface, lets the states draw, then lays full-screen overlays on top for the state transition
 * and for the focus fade. The timing settings throw once Init has run, so they must be set before
 * Start.
 */
using SelbeVel.Gaming.Generic;
using SelbeVel.Graphics;
using SelbeVel.General;

namespace SelbeVel.Gaming.General
{

    /// <summary>
    /// Un Game muy facil de implementar.
    /// </summary>
    public class SimpleGame : IAppListener
    {
        /// <summary>
        /// Upper limit of the black fade alpha, reached after half a second without focus.
        /// </summary>
        private const float MAX_FADE_VALUE = 0.5f;

        // Variables de creacion
        private IGameState mFirstGameState;
        /// <summary>
        /// Passed to the GameStateManager in Init; 0 means states switch without a timed
        /// transition.
        /// </summary>
        private float mTransitionTime;

        private Color mTransitionColor = Palette.WHITE;
        public Color DefaultTransitionColor
        {
            get
            {
                return mTransitionColor;
            }
            set
            {
                mTransitionColor = value;
            }
        }

        /// <summary>
        /// When false, Render skips the color overlay and the states must draw any transition
        /// themselves.
        /// </summary>
        private bool mUseDefaultTransition = true;
        public bool UseDefaultTransition
        {
            get
            {
                return mUseDefaultTransition;
            }
            set
            {
                mUseDefaultTransition = value;
            }
        }

        // General del juego
        private GameStateManager mGameStateManager;

        // Updates
        private float mMaxTimeSlice = float.MaxValue;
        /// <summary>
        /// El maximo de tiempo que va a durar el Update.
        /// </summary>
        public float MaxTimeSlice
        {
            get
            {
                return mMaxTimeSlice;
            }
            set
            {
                // Changing the step mode after Init would mix timings in a running game, so every
                // timing setter throws once mInitialized is set.
                if (mInitialized)
                {
                    throw new System.Exception("The Game must be non initialized.");
                }
                mMaxTimeSlice = value;
            }
        }

        // Para el timestep
        private bool mUseFixedTimeStep;
        public bool FixedTimeStep
        {
            get
            {
                return mUseFixedTimeStep;
            }
            set
            {
                if (mInitialized)
                {
                    throw new System.Exception("The Game must be non initialized.");
                }
                mUseFixedTimeStep = value;
            }
        }

        /// <summary>
        /// One step of 1/60 s, used both for fixed steps and as the frame-skip quantum.
        /// </summary>
        private float mFixedTimeStepValue = 1 / 60.0f;
        public float FixedTimeStepValue
        {
            get
            {
                return mFixedTimeStepValue;
            }
            set
            {
                if (mInitialized)
                {
                    throw new System.Exception("The Game must be non initialized.");
                }
                mFixedTimeStepValue = value;
            }
        }

        // Para el frameskip
        private bool mUseFrameSkip;
        /// <summary>
        /// Only read when FixedTimeStep is on, and it may change at any time.
        /// </summary>
        public bool UseFrameSkip
        {
            get
            {
                return mUseFrameSkip;
            }
            set
            {
                mUseFrameSkip = value;
            }
        }

        /// <summary>
        /// Leftover time below one fixed step, carried between frames by FixedFrameSkipUpdate.
        /// </summary>
        private float mAcumulatedDelta = 0;



        private bool mInitialized = false;
        /// <summary>
        /// Gates Update entirely and decides whether the fade in Render grows or shrinks.
        /// </summary>
        private bool mFocused = true;
        /// <summary>
        /// Seconds of fade, used directly as the overlay alpha and kept between 0 and
        /// MAX_FADE_VALUE.
        /// </summary>
        private float mFadeValue;

        private System.Action mOnLostDevice;
        /// <summary>
        /// Lock-free add and remove: each side builds a new delegate from the value it read and
        /// stores it only if the field still holds that value, retrying otherwise so concurrent
        /// subscribers are not lost.
        /// </summary>
        public event System.Action OnLostDevice
        {
            add
            {
                System.Action oldHandler;
                System.Action newHandler;

                do
                {
                    oldHandler = mOnLostDevice;
                    newHandler = (System.Action)System.Delegate.Combine(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref mOnLostDevice, newHandler, oldHandler) != oldHandler);
            }

            remove
            {
                System.Action oldHandler;
                System.Action newHandler;

                do
                {
                    oldHandler = mOnLostDevice;
                    newHandler = (System.Action)System.Delegate.Remove(oldHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref mOnLostDevice, newHandler, oldHandler) != oldHandler);
            }
        }

        public GameStateManager StateManager
        {
            get
            {
                return mGameStateManager;
            }
        }

        public SimpleGame(IGameState aFirstGameState)
        {
            mFirstGameState = aFirstGameState;
            mTransitionTime = 0;
        }

        public SimpleGame(IGameState aFirstGameState, float aTransitionTime)
        {
            mFirstGameState = aFirstGameState;
            mTransitionTime = aTransitionTime;
        }

        public SimpleGame(IGameState aFirstGameState, float aTransitionTime, System.Action aStartAction, System.Action aEndAction)
        {
            mFirstGameState = aFirstGameState;
            mTransitionTime = aTransitionTime;
            mStartAction = aStartAction;
            mEndAction = aEndAction;
        }

        /// <summary>
        /// Builds the state manager from the first state and transition time, so this must run
        /// before any Update or Render; a second call throws.
        /// </summary>
        private void Init()
        {
            if (mInitialized)
            {
                throw new System.Exception("The Game must be non initialized.");
            }

            // Le doy otro timeout para que el primer estado tenga "transicion de entrada"
            mGameStateManager = new GameStateManager(mFirstGameState, mTransitionTime);

            // Si me parece, me guardo la instancia
            if (mInst == null)
            {
                // Only the first initialized game becomes Inst, and a later one leaves it
                // unchanged.
                mInst = this;
            }

            mInitialized = true;
        }

        /// <summary>
        /// Order matters: Init creates the manager, then OnStartApplication and the start action
        /// run with it available.
        /// </summary>
        public void Start()
        {
            Init();
            OnStartApplication();

            if (mStartAction != null)
            {
                mStartAction();
            }
        }

        /// <summary>
        /// The manager is disposed and set to null before the subclass hook and the end action, so
        /// Update and Render must not be called after End.
        /// </summary>
        public void End()
        {
            mGameStateManager.Dispose();
            mGameStateManager = null;

            OnEndApplication();

            if (mEndAction != null)
            {
                mEndAction();
            }
        }

        /// <summary>
        /// While focus is lost, no update runs and the delta is discarded rather than saved, so
        /// game time pauses.
        /// </summary>
        public void Update(float aDt)
        {
            if (mFocused)
            {
                if (FixedTimeStep)
                {
                    if (UseFrameSkip)
                    {
                        FixedFrameSkipUpdate(aDt);
                    }
                    else
                    {
                        // Without frame skip, each call advances exactly one fixed step, whatever
                        // real time passed.
                        mGameStateManager.Update(FixedTimeStepValue);
                    }
                }
                else
                {
                    // Variable step split into slices. Example: MaxTimeSlice 0.05 and aDt 0.12
                    // give updates of 0.05, 0.05 and 0.02. With the default float.MaxValue, a
                    // single update runs.
                    while (aDt > MaxTimeSlice)
                    {
                        mGameStateManager.Update(MaxTimeSlice);
                        aDt -= MaxTimeSlice;
                    }

                    mGameStateManager.Update(aDt);
                }
            }
        }

        /// <summary>
        /// Real time is turned into whole fixed steps, and the remainder carries over to the next
        /// frame. Example: with a step of 1/60 ≈ 0.0167, a delta of 0.04 runs two steps and keeps
        /// about 0.0067.
        /// </summary>
        private void FixedFrameSkipUpdate(float aDt)
        {
            // The remainder from the previous frame is added before stepping, so fractions add up
            // to whole steps over later frames.
            aDt += mAcumulatedDelta;
            while (aDt >= FixedTimeStepValue)
            {
                mGameStateManager.Update(FixedTimeStepValue);
                aDt -= FixedTimeStepValue;
            }
            mAcumulatedDelta = aDt;
        }

        private System.Action mStartAction;
        private System.Action mEndAction;


        /// <summary>
        /// Render keeps running while focus is lost, which lets the fade animate even though Update
        /// has stopped.
        /// </summary>
        public void Render(float aDt)
        {
            // La state se encarga de renderizar todo lo demas
            IDrawableSurface mainSurface = App.Display.MainSurface;
            mainSurface.Clear(Color.Black);

            mGameStateManager.Render(aDt);

            // Renderizado de la transicion por defecto
            if (mUseDefaultTransition && mGameStateManager.TransitionValue < 1.0f)
            {
                // The matrix and blend mode are reset, since the states may have left the surface
                // transformed.
                mainSurface.ResetMatrix();
                mainSurface.BlendMode = BLEND_MODE.NORMAL;
                mainSurface.Color = new Color(mTransitionColor, 1 - mGameStateManager.TransitionValue);
                // The single-pixel image is scaled to the surface width and height so that it
                // covers the whole screen.
                DefaultAssets.Images.Pixel.Draw(mainSurface,
                    new Transformation()
                    {
                        ScaleX = mainSurface.Width,
                        ScaleY = mainSurface.Height
                    });
            }

            // Oscurecido cuando pierde el foco
            {
                bool drawFade = false;

                // Example: after 0.2 s without focus the alpha is 0.2, and it stops at 0.5.
                if (!mFocused)
                {
                    mFadeValue += aDt;
                    if (mFadeValue > MAX_FADE_VALUE)
                    {
                        mFadeValue = MAX_FADE_VALUE;
                    }

                    drawFade = true;
                }
                else
                {
                    // After focus returns, the fade shrinks by aDt per frame and is drawn only
                    // while it is still above zero.
                    mFadeValue -= aDt;
                    if (mFadeValue < 0.0f)
                    {
                        mFadeValue = 0.0f;
                    }
                    else
                    {
                        drawFade = true;
                    }
                }

                if (drawFade)
                {
                    mainSurface.ResetMatrix();
                    mainSurface.BlendMode = BLEND_MODE.NORMAL;
                    mainSurface.Color = new Color(Color.Black, mFadeValue);
                    DefaultAssets.Images.Pixel.Draw(mainSurface,
                        new Transformation()
                        {
                            ScaleX = mainSurface.Width,
                            ScaleY = mainSurface.Height
                        });
                }
            }
        }

        public void LosesFocus()
        {
            mFocused = false;
        }

        public void RegainFocus()
        {
            mFocused = true;
        }

        /// <summary>
        /// Forwards the device-loss notice to this game's own subscribers.
        /// </summary>
        public void LostDevice()
        {
            if (mOnLostDevice != null)
            {
                mOnLostDevice();
            }
        }

        /// <summary>
        /// Hook that runs right after Init, with the state manager already built.
        /// </summary>
        protected virtual void OnStartApplication()
        {
            
        }

        /// <summary>
        /// Hook that runs after the state manager has been disposed.
        /// </summary>
        protected virtual void OnEndApplication()
        {
          
        }

        static SimpleGame()
        {
            
        }

        /// <summary>
        /// Set by the first Init, and never cleared by End.
        /// </summary>
        private static SimpleGame mInst;
        public static SimpleGame Inst
        {
            get
            {
                return mInst;
            }
        }
    }

}
