/*
 * Keeps a linear undo and redo history of IHistoryState commands, in which mUndoIndex points at
 * the last applied state and the entries after it can be redone. AddHistoryState drops any redo
 * tail and applies the new state, first reverting the current one when the new state can replace
 * it. Undo and Redo move the index and call Revert or Apply, then RefreshChanges. Each of these
 * three raises OnChange when it changes something, and MustSave compares the index with the one
 * NotifySave recorded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SelbeVel.Control.HistorySystem
{
    public class HistoryStateManager
    {
        /// <summary>
        /// Index recorded by NotifySave. -1 means the history was empty, and -2 marks a saved state
        /// that was discarded; since the index never goes below -1, it cannot match -2 until
        /// NotifySave or ResetHistory runs.
        /// </summary>
        private int mLastSaveHistory = -1;

        // Con esto se maneja el undo-redo
        private int mUndoIndex = -1;

        // Lista de commandos (internamente las Stacks no son listas, asi que pongo una lista
        private List<IHistoryState> mCommandHistory = new List<IHistoryState>();

        public event Action OnChange;
        
        public ReadOnlyCollection<IHistoryState> HistoryStates { get { return mCommandHistory.AsReadOnly(); } }
        public int HistoryIndex { get { return mUndoIndex; } }

        public bool MustSave { get { return (mUndoIndex != mLastSaveHistory); } }

        public void NotifySave()
        {
            mLastSaveHistory = mUndoIndex;
        }

        public void ResetHistory()
        {
            mUndoIndex = -1;
            mLastSaveHistory = -1;
            mCommandHistory.Clear();
        }

        /// <summary>
        /// Reverts without RefreshChanges or OnChange, because AddHistoryState refreshes and
        /// notifies once for the state that replaces this one.
        /// </summary>
        private void SilentUndo()
        {
            if (CanUndo)
            {
                mCommandHistory[mUndoIndex].Revert();
                mUndoIndex --;
            }
        }

        public void Undo()
        {
            if (CanUndo)
            {
                mCommandHistory[mUndoIndex].Revert();
                mCommandHistory[mUndoIndex].RefreshChanges();
                mUndoIndex--;

                NotifyChange();
            }
        }

        public bool CanUndo { get { return (mUndoIndex >= 0); } }

        public void Redo()
        {
            if (CanRedo)
            {
                mUndoIndex ++;
                mCommandHistory[mUndoIndex].Apply();
                mCommandHistory[mUndoIndex].RefreshChanges();

                NotifyChange();
            }    
        }

        public bool CanRedo
        {
            get
            {
                return (mUndoIndex < mCommandHistory.Count - 1);
            }
        }

        public void AddHistoryState(IHistoryState aState)
        {
            // Example: the index is 2 and the new state replaces entry 2. SilentUndo reverts that
            // entry and moves the index to 1, so entry 2 becomes redo tail and the RemoveRange
            // below drops it; the new state then lands at 2.
            if (CanUndo && aState.CanReplace(mCommandHistory[mUndoIndex]))
            {
                SilentUndo();
            }

            if (CanRedo)
            {
                mCommandHistory.RemoveRange(mUndoIndex + 1, mCommandHistory.Count - mUndoIndex - 1);

                if (mLastSaveHistory > mUndoIndex)
                {
                    mLastSaveHistory = -2;
                }
            }

            mUndoIndex ++;
            mCommandHistory.Add(aState);
            aState.Apply();
            aState.RefreshChanges();

            NotifyChange();
        }

        private void NotifyChange()
        {
            if (OnChange != null)
            {
                OnChange.Invoke();
            }
        }
    }

}
