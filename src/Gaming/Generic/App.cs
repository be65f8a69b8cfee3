/*
 * Wraps an ICoreEngine as a process-wide singleton: Run builds the single App, whose constructor
 * subscribes to every core event and re-raises each one through App's own events. An AppDescriptor
 * listener, if one is given, is wired to those events before core.Initialize runs. Before the
 * listeners run, each frame update first processes keyboard, joypad and mouse input, and each
 * render first resets the main surface to a fixed state. DefaultAssets are initialized before
 * OnStart handlers and disposed after OnEnd handlers. Static accessors such as Display and Audio
 * all reach the core through the single instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using SelbeVel.Graphics;
using SelbeVel.General;

namespace SelbeVel.Gaming.Generic
{

    public class App
    {
        /// <summary>
        /// Assigned in the constructor and never cleared, which is why Run works only once per
        /// process.
        /// </summary>
        private static App instance;

        /// <summary>
        /// Every core event is forwarded through App, and the static Display, Audio and Close
        /// members reach the engine through this field.
        /// </summary>
        internal ICoreEngine core;

        /// <summary>
        /// Each event below uses the same lock-free pattern: combine or remove from the delegate
        /// read, store it with CompareExchange only if the field is unchanged, and retry otherwise
        /// so concurrent subscriptions are not lost.
        /// </summary>
        private Action mOnStart;
        public event Action OnStart
        {
            add
            {
                Action oldHandler;
                Action newHandler;

                do
                {
                    oldHandler = mOnStart;
                    newHandler = (Action)Delegate.Combine(oldHandler, value);
                } while (Interlocked.CompareExchange<Action>(ref mOnStart, newHandler, oldHandler) != oldHandler);
            }

            remove
            {
                Action oldHandler;
                Action newHandler;

                do
                {
                    oldHandler = mOnStart;
                    newHandler = (Action)Delegate.Remove(oldHandler, value);
                } while (Interlocked.CompareExchange<Action>(ref mOnStart, newHandler, oldHandler) != oldHandler);
            }
        }

        private Action mOnEnd;
        public event Action OnEnd
        {
            add
            {
                Action oldHandler;
                Action newHandler;

                do
                {
                    oldHandler = mOnEnd;
                    newHandler = (Action)Delegate.Combine(oldHandler, value);
                } while (Interlocked.CompareExchange<Action>(ref mOnEnd, newHandler, oldHandler) != oldHandler);
            }

            remove
            {
                Action oldHandler;
                Action newHandler;

                do
                {
                    oldHandler = mOnEnd;
                    newHandler = (Action)Delegate.Remove(oldHandler, value);
                } while (Interlocked.CompareExchange<Action>(ref mOnEnd, newHandler, oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Updater handlers receive the frame delta forwarded from the core update.
        /// </summary>
        private Updater mOnUpdate;
        public event Updater OnUpdate
        {
            add
            {
                Updater oldHandler;
                Updater newHandler;

                do
                {
                    oldHandler = mOnUpdate;
                    newHandler = (Updater)Delegate.Combine(oldHandler, value);
                } while (Interlocked.CompareExchange<Updater>(ref mOnUpdate, newHandler, oldHandler) != oldHandler);
            }

            remove
            {
                Updater oldHandler;
                Updater newHandler;
            
                do
                {
                    oldHandler = mOnUpdate;
                    newHandler = (Updater)Delegate.Remove(oldHandler, value);
                } while (Interlocked.CompareExchange<Updater>(ref mOnUpdate, newHandler, oldHandler) != oldHandler);
            }
        }

        private Updater mOnRender;
        public event Updater OnRender
        {
            add
            {
                Updater oldRenderHandler;
                Updater newRenderHandler;

                do
                {
                    oldRenderHandler = mOnRender;
                    newRenderHandler = (Updater)Delegate.Combine(oldRenderHandler, value);
                } while (Interlocked.CompareExchange<Updater>(ref mOnRender, newRenderHandler, oldRenderHandler) != oldRenderHandler);
            }

            remove
            {
                Updater oldRenderHandler;
                Updater newRenderHandler;

                do
                {
                    oldRenderHandler = mOnRender;
                    newRenderHandler = (Updater)Delegate.Remove(oldRenderHandler, value);
                } while (Interlocked.CompareExchange<Updater>(ref mOnRender, newRenderHandler, oldRenderHandler) != oldRenderHandler);
            }
        }

        private Action mOnLosesFocus;
        public event Action OnLosesFocus
        {
            add
            {
                Action oldLosesHandler;
                Action newLosesHandler;

                do
                {
                    oldLosesHandler = mOnLosesFocus;
                    newLosesHandler = (Action)Delegate.Combine(oldLosesHandler, value);
                } while (Interlocked.CompareExchange<Action>(ref mOnLosesFocus, newLosesHandler, oldLosesHandler) != oldLosesHandler);
            }

            remove
            {
                Action oldLosesHandler;
                Action newLosesHandler;

                do
                {
                    oldLosesHandler = mOnLosesFocus;
                    newLosesHandler = (Action)Delegate.Remove(oldLosesHandler, value);
                } while (Interlocked.CompareExchange<Action>(ref mOnLosesFocus, newLosesHandler, oldLosesHandler) != oldLosesHandler);
            }
        }

        private Action mOnRegainFocus;
        public event Action OnRegainFocus
        {
            add
            {
                Action oldRegainHandler;
                Action newRegainHandler;

                do
                {
                    oldRegainHandler = mOnRegainFocus;
                    newRegainHandler = (Action)Delegate.Combine(oldRegainHandler, value);
                } while (Interlocked.CompareExchange<Action>(ref mOnRegainFocus, newRegainHandler, oldRegainHandler) != oldRegainHandler);
            }

            remove
            {
                Action oldRegainHandler;
                Action newRegainHandler;

                do
                {
                    oldRegainHandler = mOnRegainFocus;
                    newRegainHandler = (Action)Delegate.Remove(oldRegainHandler, value);
                } while (Interlocked.CompareExchange<Action>(ref mOnRegainFocus, newRegainHandler, oldRegainHandler) != oldRegainHandler);
            }
        }

        private Action mOnLostDevice;
        public event Action OnLostDevice
        {
            add
            {
                Action oldLostDeviceHandler;
                Action newLostDeviceHandler;

                do
                {
                    oldLostDeviceHandler = mOnLostDevice;
                    newLostDeviceHandler = (Action)Delegate.Combine(oldLostDeviceHandler, value);
                } while (Interlocked.CompareExchange<Action>(ref mOnLostDevice, newLostDeviceHandler, oldLostDeviceHandler) != oldLostDeviceHandler);
            }

            remove
            {
                Action oldLostDeviceHandler;
                Action newLostDeviceHandler;

                do
                {
                    oldLostDeviceHandler = mOnLostDevice;
                    newLostDeviceHandler = (Action)Delegate.Remove(oldLostDeviceHandler, value);
                } while (Interlocked.CompareExchange<Action>(ref mOnLostDevice, newLostDeviceHandler, oldLostDeviceHandler) != oldLostDeviceHandler);
            }
        }

        private AppDescriptor desc;
        /// <summary>
        /// Reads through the static instance, so calling it before Run throws
        /// NullReferenceException.
        /// </summary>
        public static AppDescriptor Descriptor { get { return instance.desc; } }

        /// <summary>
        /// Static list that exists before Run and is shared by every caller who gets it.
        /// </summary>
        public static List<string> Flags
        {
            get
            {
                return mFlags;
            }
        }

        public static App Inst
        {
            get
            {
                return instance;
            }
        }

        private static List<string> mFlags = new List<string>();

        /// <summary>
        /// Keyboard snapshots from the previous and the current update, both starting as
        /// KeyboardState.Empty.
        /// </summary>
        private KeyboardState prevKeyboardState = KeyboardState.Empty;
        private KeyboardState currKeyboardState = KeyboardState.Empty;

        private App(AppDescriptor aDesc, ICoreEngine aCore)
        {
            // The instance is set first, so Inst, Display and Audio already work for anything that
            // runs from core.Initialize at the end of this constructor.
            instance = this;

            desc = aDesc;
            core = aCore;
            Joypad.Initialize();

            // Core events are subscribed before Initialize, so no core callback raised during or
            // after initialization is missed.
            core.OnStart += core_OnStart;
            core.OnClose += core_OnClose;
            core.OnLosesFocus += core_OnLosesFocus;
            core.OnRegainFocus += core_OnRegainFocus;
            core.OnRender += core_OnRender;
            core.OnUpdate += core_OnUpdate;
            core.OnLostDevice += core_OnLostDevice;

            // Listener handlers are added first, so they run before any handler subscribed later
            // through the public events.
            if (aDesc.Listener != null)
            {
                OnStart += aDesc.Listener.Start;
                OnEnd += aDesc.Listener.End;

                OnUpdate += aDesc.Listener.Update;
                OnRender += aDesc.Listener.Render;

                OnLosesFocus += aDesc.Listener.LosesFocus;
                OnRegainFocus += aDesc.Listener.RegainFocus;
                OnLostDevice += aDesc.Listener.LostDevice;
            }

            // Runs last, once all wiring is in place.
            core.Initialize(aDesc);
        }

        void core_OnLostDevice()
        {
            if (mOnLostDevice != null)
            {
                mOnLostDevice.Invoke();
            }
        }

        void core_OnUpdate(float aDeltaTime)
        {
            // The old snapshot is kept before the new one is read, so the two differ by exactly
            // one update.
            prevKeyboardState = currKeyboardState;
            currKeyboardState = core.InputEngine.GetKeyboardState();
            // Input devices are processed before the update listeners run, so game code sees this
            // frame's input.
            Keyboard.Process(core.InputEngine.GetKeyboardState());
            Joypad.Process(core.InputEngine.GetJoyPadStates());
            Mouse.Process(core.InputEngine.GetMouseState());

            if (mOnUpdate != null)
            {
                mOnUpdate.Invoke(aDeltaTime);
            }
        }

        void core_OnRender(float aDeltaTime)
        {
            // Renderizado por defecto
            IDrawableSurface mainSurface = core.DisplayEngine.MainSurface;
            // Resets the surface to a known state every frame: identity matrix, black clear,
            // normal blend, white color, no smoothing. This keeps a listener from inheriting
            // changes made in the last frame.
            mainSurface.ResetMatrix();
            mainSurface.Clear(Color.Black);
            mainSurface.BlendMode = BLEND_MODE.NORMAL;
            mainSurface.Color = Palette.WHITE;
            mainSurface.Smoothing = false;

            if (mOnRender != null)
            {
                mOnRender.Invoke(aDeltaTime);
            }
        }

        void core_OnRegainFocus()
        {
            if (mOnRegainFocus != null)
            {
                mOnRegainFocus.Invoke();
            }
        }

        void core_OnLosesFocus()
        {
            if (mOnLosesFocus != null)
            {
                mOnLosesFocus.Invoke();
            }
        }

        /// <summary>
        /// OnEnd handlers run before DefaultAssets are disposed, so they can still use the shared
        /// assets.
        /// </summary>
        void core_OnClose()
        {
            if (mOnEnd != null)
            {
                mOnEnd.Invoke();
            }
            DefaultAssets.Dispose();
        }

        void core_OnStart()
        {
            // Assets are initialized before OnStart handlers, which may draw with DefaultAssets
            // right away.
            DefaultAssets.Initialize(core);
            if (mOnStart != null)
            {
                mOnStart.Invoke();
            }
        }

        /// <summary>
        /// The constructor registers the new object as the single instance, so the result of new is
        /// not stored here.
        /// </summary>
        public static void Run(AppDescriptor aDesc, ICoreEngine aCore)
        {
            if (instance != null)
            {
                throw new Exception("App can't be reinitialized.");
            }
            new App(aDesc, aCore);
        }

        /// <summary>
        /// Asks the core to close, and throws if Run has not yet been called.
        /// </summary>
        public static void Close()
        {
            if (instance == null)
            {
                throw new Exception("App can't be closed because hasn't been initialized yet.");
            }
            instance.core.Close();
        }

        /// <summary>
        /// Shortcuts that throw NullReferenceException before Run, because Inst is null then.
        /// </summary>
        public static IDisplayEngine Display { get { return Inst.core.DisplayEngine; } }
        public static IAudioEngine Audio { get { return Inst.core.SoundEngine; } }

        /// <summary>
        /// With the Conditional attribute, calls to this method are removed from builds that do not
        /// define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        private static void AssertInitialized()
        {
            if (Inst == null)
            {
                throw new NullReferenceException("The App hasn't been initialized.");
            }
        }
    }

}
