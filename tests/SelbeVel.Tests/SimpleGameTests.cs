/*
 * Checks that SimpleGame runs its first state on the shared test app, through the text log the
 * fixture collects: frame by frame, LoggingState writes each update, render and dispose call, and
 * the app's own drawing adds the Clear and Draw lines. Each test restarts the app with a new game,
 * drives frames through the core, then compares the lines taken from the log.
 */
using System;
using System.IO;

using SelbeVel.Gaming.General;
using Xunit;

namespace SelbeVel.Tests
{
    /// <summary>
    /// xUnit runs tests in one collection one at a time, so these tests can share the single app
    /// and its log.
    /// </summary>
    [Collection("App")]
    public class SimpleGameTests
    {
        /// <summary>
        /// Writes each call it gets to the core's log.
        /// </summary>
        private class LoggingState : IGameState
        {
            private TextWriter mLog;

            public LoggingState(TextWriter aLog)
            {
                mLog = aLog;
            }

            public void Update(float aDt)
            {
                // Invariant formatting keeps the decimal point as "0.25" under any culture, which
                // the expected lines depend on.
                mLog.WriteLine(FormattableString.Invariant($"state update {aDt}"));
            }

            public void Render(float aDt)
            {
                mLog.WriteLine("state render");
            }

            public void Dispose()
            {
                mLog.WriteLine("state dispose");
            }
        }

        private AppFixture mApp;

        public SimpleGameTests(AppFixture aApp)
        {
            mApp = aApp;
        }

        /// <summary>
        /// Every game built here logs into the same writer, so its start and end actions interleave
        /// with the state's lines in call order.
        /// </summary>
        private SimpleGame Game(float aTransitionTime)
        {
            TextWriter log = mApp.Log;
            return new SimpleGame(new LoggingState(log), aTransitionTime,
                () => log.WriteLine("start action"), () => log.WriteLine("end action"));
        }

        [Fact]
        public void SimpleGameRunsItsFirstStateOnTheApp()
        {
            SimpleGame game = Game(0);
            game.OnLostDevice += () => mApp.Log.WriteLine("lost device");
            // Restart starts the game, so "start action" comes before the first update in the log.
            mApp.Restart(game);
            Assert.NotNull(game.StateManager);

            mApp.Core.RunFrame(0.25f);
            mApp.Core.LoseDevice();
            // After the game has run, each of these timing setters is expected to throw.
            Assert.Throws<Exception>(() => game.FixedTimeStep = true);
            Assert.Throws<Exception>(() => game.MaxTimeSlice = 1);
            Assert.Throws<Exception>(() => game.FixedTimeStepValue = 1);
            // Closing the app disposes the state before the end action runs, as the last two
            // expected lines show.
            Gaming.Generic.App.Close();

            Assert.Equal(new[]
            {
                "start action",
                "state update 0.25",
                "Clear 0,0,0,1",
                "Clear 0,0,0,1",
                "state render",
                "lost device",
                "state dispose",
                "end action"
            }, mApp.TakeLines());
        }

        [Fact]
        public void RenderDrawsTheTransitionAndTheFocusFade()
        {
            // With a transition time of 1 s, the white overlay's alpha falls as updates add up: 1
            // - 0.25 = 0.75 after the first frame and 0.5 after the fourth.
            mApp.Restart(Game(1));
            mApp.Core.RunFrame(0.25f);
            // While unfocused, no update runs, so the white alpha stays 0.75; a black fade is
            // drawn over it, at 0.25 and then 0.5.
            mApp.Core.LoseFocus();
            mApp.Core.RunFrame(0.25f);
            mApp.Core.RunFrame(0.5f);
            mApp.Core.RegainFocus();
            mApp.Core.RunFrame(0.25f);
            // By now updates total 0.25 + 0.25 + 0.5 = 1 s, and no Draw lines follow this frame's
            // update.
            mApp.Core.RunFrame(0.5f);

            Assert.Equal(new[]
            {
                "state update 0.25",
                "Draw 1x1 at 0,0 scale 320,240 tint 1,1,1,0.75 NORMAL",
                "Draw 1x1 at 0,0 scale 320,240 tint 1,1,1,0.75 NORMAL",
                "Draw 1x1 at 0,0 scale 320,240 tint 0,0,0,0.25 NORMAL",
                "Draw 1x1 at 0,0 scale 320,240 tint 1,1,1,0.75 NORMAL",
                "Draw 1x1 at 0,0 scale 320,240 tint 0,0,0,0.5 NORMAL",
                "state update 0.25",
                "Draw 1x1 at 0,0 scale 320,240 tint 1,1,1,0.5 NORMAL",
                "Draw 1x1 at 0,0 scale 320,240 tint 0,0,0,0.25 NORMAL",
                "state update 0.5"
            }, Array.FindAll(mApp.TakeLines(), l => l.StartsWith("Draw") || l.StartsWith("state update")));
        }

        /// <summary>
        /// Runs frames of 0.625 and 0.375 s, then one of 1 s unfocused, and returns the updates, each
        /// frame's ending in "state render".
        /// </summary>
        private string[] RunFrames(SimpleGame aGame)
        {
            mApp.Restart(aGame);
            mApp.Core.RunFrame(0.625f);
            mApp.Core.RunFrame(0.375f);
            mApp.Core.LoseFocus();
            mApp.Core.RunFrame(1);
            // Keeping only "state" lines drops the Clear and Draw output, leaving updates and
            // renders.
            return Array.FindAll(mApp.TakeLines(), l => l.StartsWith("state"));
        }

        [Fact]
        public void UpdateFollowsTheTimingRules()
        {
            SimpleGame sliced = Game(0);
            // 0.625 splits into 0.25 + 0.25 + 0.125, and 0.375 into 0.25 + 0.125.
            sliced.MaxTimeSlice = 0.25f;
            SimpleGame fixedStep = Game(0);
            // Without frame skip, each frame gets one 0.25 step, however much time passed.
            fixedStep.FixedTimeStep = true;
            fixedStep.FixedTimeStepValue = 0.25f;
            SimpleGame frameSkip = Game(0);
            frameSkip.FixedTimeStep = true;
            frameSkip.FixedTimeStepValue = 0.25f;
            frameSkip.UseFrameSkip = true;

            Assert.Equal(new[]
            {
                "state update 0.25", "state update 0.25", "state update 0.125", "state render",
                "state update 0.25", "state update 0.125", "state render", "state render"
            }, RunFrames(sliced));
            Assert.Equal(new[]
            {
                "state update 0.25", "state render", "state update 0.25", "state render", "state render"
            }, RunFrames(fixedStep));
            // 0.125 carries over from the first frame, so the second holds exactly two steps.
            Assert.Equal(new[]
            {
                "state update 0.25", "state update 0.25", "state render",
                "state update 0.25", "state update 0.25", "state render", "state render"
            }, RunFrames(frameSkip));
        }
    }

}
