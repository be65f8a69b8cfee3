// A stand-in core engine, not a real one: it has no window, renderer, input devices or sound.
// Its surface and images draw nothing; they write one line for each Clear and each image drawn to
// the TextWriter given to it. Whoever drives it runs the frames and sets the input states. The
// tests and the example use it in place of a real machine's core.
using System;
using System.Globalization;
using System.IO;

using SelbeVel.Gaming.Generic;
using SelbeVel.General;
using SelbeVel.Graphics;

namespace SelbeVel.Stubs
{
    public class StubCore : ICoreEngine, IDisplayEngine, IInputEngine, IAudioEngine
    {
        private StubSurface mSurface;
        private TextWriter mLog;
        private bool mInFrame;
        private bool mCloseAsked;

        public event Action OnStart;
        public event Action OnClose;
        public event Action OnLosesFocus;
        public event Action OnRegainFocus;
        public event Action OnLostDevice;
        public event Updater OnUpdate;
        public event Updater OnRender;

        public KeyboardState KeyboardState = KeyboardState.Empty;
        public MouseState MouseState;
        public JoypadState[] JoypadStates = new JoypadState[0];

        public StubCore(int aWidth, int aHeight, TextWriter aLog)
        {
            mLog = aLog;
            mSurface = new StubSurface(aWidth, aHeight, aLog);
        }

        public IInputEngine InputEngine { get { return this; } }
        public IDisplayEngine DisplayEngine { get { return this; } }
        public IAudioEngine SoundEngine { get { return this; } }
        public IDrawableSurface MainSurface { get { return mSurface; } }

        public IImage CreateImage(int aWidth, int aHeight, Color aColor)
        {
            return new StubImage(aWidth, aHeight, mLog);
        }

        public KeyboardState GetKeyboardState()
        {
            return KeyboardState;
        }

        public JoypadState[] GetJoyPadStates()
        {
            return JoypadStates;
        }

        public MouseState GetMouseState()
        {
            return MouseState;
        }

        public void Initialize(AppDescriptor aDesc)
        {
            Raise(OnStart);
        }

        /// <summary>
        /// Raises OnClose at once, or at the end of the frame when asked during one.
        /// </summary>
        public void Close()
        {
            if (mInFrame)
            {
                mCloseAsked = true;
            }
            else
            {
                Raise(OnClose);
            }
        }

        /// <summary>
        /// One frame: OnUpdate, then OnRender, with the same delta.
        /// </summary>
        public void RunFrame(float aDeltaTime)
        {
            mInFrame = true;
            OnUpdate?.Invoke(aDeltaTime);
            OnRender?.Invoke(aDeltaTime);
            mInFrame = false;
            if (mCloseAsked)
            {
                mCloseAsked = false;
                Raise(OnClose);
            }
        }

        public void LoseFocus()
        {
            Raise(OnLosesFocus);
        }

        public void RegainFocus()
        {
            Raise(OnRegainFocus);
        }

        public void LoseDevice()
        {
            Raise(OnLostDevice);
        }

        private static void Raise(Action aEvent)
        {
            aEvent?.Invoke();
        }

        internal static string Text(Color aColor)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", aColor.R, aColor.G, aColor.B, aColor.A);
        }
    }

    public class StubSurface : IDrawableSurface
    {
        private int mWidth;
        private int mHeight;
        private TextWriter mLog;

        public StubSurface(int aWidth, int aHeight, TextWriter aLog)
        {
            mWidth = aWidth;
            mHeight = aHeight;
            mLog = aLog;
        }

        public int Width { get { return mWidth; } }
        public int Height { get { return mHeight; } }
        public Color Color { get; set; }
        public BLEND_MODE BlendMode { get; set; }
        public bool Smoothing { get; set; }

        public void Clear(Color aColor)
        {
            mLog.WriteLine("Clear " + StubCore.Text(aColor));
        }

        public void ResetMatrix()
        {
        }
    }

    public class StubImage : IImage
    {
        private int mWidth;
        private int mHeight;
        private TextWriter mLog;

        public StubImage(int aWidth, int aHeight, TextWriter aLog)
        {
            mWidth = aWidth;
            mHeight = aHeight;
            mLog = aLog;
        }

        public void Draw(IDrawableSurface aSurface, Transformation aTransformation)
        {
            mLog.WriteLine(string.Format(CultureInfo.InvariantCulture, "Draw {0}x{1} at {2},{3} scale {4},{5} tint {6} {7}",
                mWidth, mHeight, aTransformation.X, aTransformation.Y, aTransformation.ScaleX, aTransformation.ScaleY,
                StubCore.Text(aSurface.Color), aSurface.BlendMode));
        }
    }

}
