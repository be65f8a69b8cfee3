/*
 * Tests App against the shared fixture's stub core: one test drives a frame and each core event
 * and checks the listener lines in order; the other checks that App runs once per process and
 * rejects Close before Run.
 */
using System;

using SelbeVel.Gaming.Generic;
using SelbeVel.General;
using Xunit;

namespace SelbeVel.Tests
{
    [Collection("App")]
    public class AppTests
    {
        private AppFixture mApp;

        public AppTests(AppFixture aApp)
        {
            mApp = aApp;
        }

        [Fact]
        public void AppHandsTheCoreToItsListener()
        {
            mApp.Restart(null);
            mApp.Core.KeyboardState = new KeyboardState(ConsoleKey.Spacebar);
            mApp.Core.MouseState = new MouseState() { X = 7 };
            mApp.Core.JoypadStates = new[] { new JoypadState(2) };
            // Set to non-default values so the render line shows that App resets tint to white,
            // blend to NORMAL and smoothing off before Render.
            mApp.Core.MainSurface.Smoothing = true;
            mApp.Core.MainSurface.Color = Color.Black;

            mApp.Core.RunFrame(0.5f);
            mApp.Core.LoseFocus();
            mApp.Core.RegainFocus();
            mApp.Core.LoseDevice();
            App.Close();
            // Read after End has run: the pixel exists during End but is gone afterwards.
            bool pixelAfterEnd = DefaultAssets.Images.Pixel != null;

            Assert.Equal(new[]
            {
                "start, pixel True",
                "update 0.5, space True, mouse 7, pads 1",
                "Clear 0,0,0,1",
                "render, tint 1,1,1,1 NORMAL, smoothing False",
                "loses focus",
                "regain focus",
                "lost device",
                "end, pixel True"
            }, mApp.TakeLines());
            Assert.False(pixelAfterEnd);
        }

        [Fact]
        public void AppRunsOnceAndClosesOnlyWhenRunning()
        {
            Assert.NotNull(mApp.CloseBeforeRun);
            Assert.Throws<Exception>(() => App.Run(new AppDescriptor(), mApp.Core));
        }
    }

}
