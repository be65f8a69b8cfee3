using System;
using System.IO;

using SelbeVel.Gaming.Generic;
using SelbeVel.Graphics;
using SelbeVel.Stubs;
using Xunit;

namespace SelbeVel.Tests
{
    /// <summary>
    /// App runs once a process: this fixture runs it on the stand-in core, with itself as the
    /// listener. It hands each call on to Inner, or writes what it sees to the core's log when there
    /// is no Inner.
    /// </summary>
    public class AppFixture : IAppListener
    {
        public StringWriter Log = new StringWriter();
        public StubCore Core;
        public IAppListener Inner;
        public Exception CloseBeforeRun;

        public AppFixture()
        {
            CloseBeforeRun = Record.Exception(() => App.Close());
            Core = new StubCore(320, 240, Log);
            App.Run(new AppDescriptor() { Listener = this }, Core);
        }

        /// <summary>
        /// Starts the core again, as its host would, with aInner behind this listener.
        /// </summary>
        public void Restart(IAppListener aInner)
        {
            Inner = aInner;
            Log.GetStringBuilder().Clear();
            Core.Initialize(App.Descriptor);
        }

        /// <summary>
        /// The lines logged since the last call.
        /// </summary>
        public string[] TakeLines()
        {
            string[] lines = Log.ToString().Split(Log.NewLine, StringSplitOptions.RemoveEmptyEntries);
            Log.GetStringBuilder().Clear();
            return lines;
        }

        private void Write(string aLine)
        {
            if (Inner == null)
            {
                Log.WriteLine(aLine);
            }
        }

        public void Start()
        {
            Write("start, pixel " + (DefaultAssets.Images.Pixel != null));
            Inner?.Start();
        }

        public void End()
        {
            Write("end, pixel " + (DefaultAssets.Images.Pixel != null));
            Inner?.End();
        }

        public void Update(float aDt)
        {
            Write(FormattableString.Invariant($"update {aDt}, space {Keyboard.State.IsKeyDown(ConsoleKey.Spacebar)}, mouse {Mouse.State.X}, pads {Joypad.States.Length}"));
            Inner?.Update(aDt);
        }

        public void Render(float aDt)
        {
            IDrawableSurface surface = App.Display.MainSurface;
            Write("render, tint " + StubCore.Text(surface.Color) + " " + surface.BlendMode + ", smoothing " + surface.Smoothing);
            Inner?.Render(aDt);
        }

        public void LosesFocus()
        {
            Write("loses focus");
            Inner?.LosesFocus();
        }

        public void RegainFocus()
        {
            Write("regain focus");
            Inner?.RegainFocus();
        }

        public void LostDevice()
        {
            Write("lost device");
            Inner?.LostDevice();
        }
    }

    [CollectionDefinition("App")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }

}
