/*
 * Tests HistoryStateManager with SetValue states that only log their calls, so each test checks
 * the exact order of Apply, Revert and RefreshChanges, plus the history index, the stored states
 * and the save flag.
 */
using System.Collections.Generic;

using SelbeVel.Control.HistorySystem;
using Xunit;

namespace SelbeVel.Tests
{
    public class HistoryStateManagerTests
    {
        /// <summary>
        /// Sets a shared value on Apply and puts the old one back on Revert. It replaces a current
        /// state of the same key.
        /// </summary>
        private class SetValue : IHistoryState
        {
            private List<string> mLog;
            private string mKey;
            private string mValue;

            public SetValue(List<string> aLog, string aKey, string aValue)
            {
                mLog = aLog;
                mKey = aKey;
                mValue = aValue;
            }

            public void Apply()
            {
                mLog.Add("apply " + mValue);
            }

            public void Revert()
            {
                mLog.Add("revert " + mValue);
            }

            public void RefreshChanges()
            {
                mLog.Add("refresh " + mValue);
            }

            public bool CanReplace(IHistoryState aState)
            {
                // Only the key decides: a new state replaces the current one whenever both are
                // SetValue with equal keys, whatever their values.
                return aState is SetValue && ((SetValue)aState).mKey == mKey;
            }
        }

        [Fact]
        public void AddUndoRedoRunTheStatesAndRaiseOnChange()
        {
            List<string> log = new List<string>();
            HistoryStateManager history = new HistoryStateManager();
            int changes = 0;
            history.OnChange += () => changes++;

            // Each add applies the new state and then refreshes it.
            history.AddHistoryState(new SetValue(log, "x", "a"));
            history.AddHistoryState(new SetValue(log, "y", "b"));
            history.Undo();
            history.Undo();
            // Nothing is left to undo, so this call logs nothing and raises no OnChange; the five
            // changes come from two adds, two undos and one redo.
            history.Undo();
            history.Redo();

            Assert.Equal(new[] { "apply a", "refresh a", "apply b", "refresh b", "revert b", "refresh b",
                                 "revert a", "refresh a", "apply a", "refresh a" }, log);
            Assert.Equal(5, changes);
            // Index 0 is a, the current state; b remains ahead, so redo is possible.
            Assert.Equal(0, history.HistoryIndex);
            Assert.True(history.CanRedo);
        }

        [Fact]
        public void AStateThatReplacesTheCurrentOneMergesWithIt()
        {
            List<string> log = new List<string>();
            HistoryStateManager history = new HistoryStateManager();
            SetValue a = new SetValue(log, "x", "a");
            SetValue c = new SetValue(log, "y", "c");

            history.AddHistoryState(a);
            history.AddHistoryState(new SetValue(log, "y", "b"));
            log.Clear();
            // c and b share key y, so b is reverted before c is applied, and c takes b's place at
            // index 1.
            history.AddHistoryState(c);

            Assert.Equal(new[] { "revert b", "apply c", "refresh c" }, log);
            Assert.Equal(new IHistoryState[] { a, c }, history.HistoryStates);
            Assert.Equal(1, history.HistoryIndex);
        }

        [Fact]
        public void MustSaveFollowsTheSavedPosition()
        {
            List<string> log = new List<string>();
            HistoryStateManager history = new HistoryStateManager();
            Assert.False(history.MustSave);

            history.AddHistoryState(new SetValue(log, "x", "a"));
            history.AddHistoryState(new SetValue(log, "y", "b"));
            // Marks the current position, after b, as the saved one; MustSave then tracks whether
            // the position has moved away from it.
            history.NotifySave();
            Assert.False(history.MustSave);

            history.Undo();
            Assert.True(history.MustSave);
            history.Redo();
            Assert.False(history.MustSave);

            // The saved b is dropped from the redo branch: no position is saved any more.
            history.Undo();
            history.AddHistoryState(new SetValue(log, "z", "c"));
            Assert.True(history.MustSave);
        }
    }

}
