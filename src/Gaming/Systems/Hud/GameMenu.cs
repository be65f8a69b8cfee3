/*
 * Models a list menu as a selected index, a previous index and a timer that Update moves from 0 to
 * SELECT_TIME, giving an interpolation value for animating a change of selection. ChangeIndex,
 * ChangeIndexRelative, EnterSelected and Cancel react to input by moving the selection or raising
 * events. A refused event is raised when the index does not change or the selected element is
 * disabled. Reset replaces the elements and the indices together, and TestDraw shows how the
 * interpolation is meant to be drawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelbeVel.Graphics;
using SelbeVel.General;

namespace SelbeVel.Gaming.Systems.Hud
{
    public class GameMenu : IDisposable
    {
        #region Subtypes

        /// <summary>
        /// Value type: a copy returned from the list does not write back, so it must be modified
        /// and then stored again, as EnabledIndex does.
        /// </summary>
        public struct Element
        {
            public string Name;
            public string Command;
            public bool Enabled;

            public Element(string aName, string aCommand)
            {
                Name = aName;
                Command = aCommand;
                Enabled = true;
            }
        }

        public delegate void CommandEvent(GameMenu aSender, string aCommand);
        public delegate void Event(GameMenu aSender);

        #endregion

        private List<Element> mElements;

        private int mSelectedIndex;
        /// <summary>
        /// The index selected before the last change, which TestDraw slides back out while the
        /// timer runs.
        /// </summary>
        private int mPrevIndex;
        /// <summary>
        /// Seconds since the last selection change, capped at SELECT_TIME.
        /// </summary>
        private float mTime;

        /// <summary>
        /// Length of the selection animation; 0 makes SelectionInterpValue always 1.
        /// </summary>
        private readonly float SELECT_TIME;

        /// <summary>
        /// -1 means no default entry, so Cancel raises OnMenuCancel directly.
        /// </summary>
        private int mDefaultIndex;
        private string mCancelCommand;

        public event CommandEvent OnMenuSelect;
        public event CommandEvent OnMenuSelectRefused;
        public event Event OnMenuChange;
        public event Event OnMenuChangeRefused;
        public event Event OnMenuCancel;
        
        #region Inicializacion

        public GameMenu(float aSelectTime, int aSelectedIndex, int aDefaultIndex, string aCancelCommand, params Element[] aElements)
        {
            SELECT_TIME = aSelectTime;
            Init(aElements, aSelectedIndex, aDefaultIndex, aCancelCommand);
        }

        public GameMenu(float aSelectTime,
                        int aDefaultIndex,
                        params Element[] aElements)
        {
            SELECT_TIME = aSelectTime;
            // Starts at index 0 with an empty cancel command.
            Init(aElements, 0, aDefaultIndex, "");
        }

        public GameMenu(float aSelectTime,
                        string aCancelCommand,
                        params Element[] aElements)
        {
            SELECT_TIME = aSelectTime;
            // Uses no default index, so Cancel always raises OnMenuCancel.
            Init(aElements, 0, -1, aCancelCommand);
        }

        private void Init(IEnumerable<Element> aElements,
                          int aSelectedIndex,
                          int aDefaultIndex,
                          string aCancelCommand)
        {
            // The list is created here because Reset clears and refills an existing list instead
            // of creating one.
            mElements = new List<Element>();
            Reset(aSelectedIndex, aDefaultIndex, aCancelCommand, aElements);
        }

        public void Dispose()
        {
            // After this, mElements is null and any member that touches the elements throws.
            mElements.Clear();
            mElements = null;
        }

        #endregion

        public void Update(float aDt)
        {
            // Example: SELECT_TIME 0.2 and steps of 0.15 give 0.15, then 0.3 clamped to 0.2.
            mTime += aDt;
            if (mTime > SELECT_TIME)
            {
                mTime = SELECT_TIME;
            }
        }

        /// <summary>
        /// Indices are not checked. The previous index equals the selected one, so nothing slides
        /// out, and the timer restarts.
        /// </summary>
        public void Reset(int aSelectedIndex, int aDefaultIndex, string aCancelCommand, IEnumerable<Element> aElements)
        {
            mElements.Clear();
            mElements.AddRange(aElements);
            mSelectedIndex = aSelectedIndex;
            mPrevIndex = aSelectedIndex;
            mDefaultIndex = aDefaultIndex;
            mCancelCommand = aCancelCommand;
            mTime = 0;
        }

        public void Reset(int aSelectedIndex, int aDefaultIndex, params Element[] aElements)
        {
            Reset(aSelectedIndex, aDefaultIndex, "", aElements);
        }

        
        public void Reset(int aSelectedIndex, string aCancelCommand, params Element[] aElements)
        {
            Reset(aSelectedIndex, -1, aCancelCommand, aElements);
        }

        
        /// <summary>
        /// Requires a valid selected index; on an empty menu the list access throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void EnterSelected()
        {
            if (mElements[mSelectedIndex].Enabled)
            {
                if (OnMenuSelect != null)
                {
                    OnMenuSelect.Invoke(this, mElements[mSelectedIndex].Command);
                }
            }
            else
            {
                if (OnMenuSelectRefused != null)
                {
                    OnMenuSelectRefused.Invoke(this, mElements[mSelectedIndex].Command);
                }
            }
        }


        public void Cancel()
        {
            if (mDefaultIndex == -1)
            {
                if (OnMenuCancel != null)
                {
                    OnMenuCancel.Invoke(this);
                }
            }
            else
            {
                // With a default set, a first Cancel jumps to the default entry, and a second
                // Cancel there raises OnMenuCancel.
                if (mSelectedIndex == mDefaultIndex)
                {
                    if (OnMenuCancel != null)
                    {
                        OnMenuCancel.Invoke(this);
                    }
                }
                else
                {
                    ChangeIndex(mDefaultIndex);
                }
            }
        }

        public int SelectedIndex
        {
            get
            {
                return mSelectedIndex;
            }
        }

        public int PreviousSelectedIndex
        {
            get
            {
                return mPrevIndex;
            }
        }

        public Element SelectedElement
        {
            get
            {
                return mElements[mSelectedIndex];
            }
        }

        public float SelectionInterpValue
        {
            get
            {
                // Runs from 0 at the moment of change to 1 once SELECT_TIME has passed; for
                // example, 0.1 of 0.2 seconds gives 0.5.
                return SELECT_TIME != 0 ? mTime / SELECT_TIME : 1;
            }
        }

        public Element[] Elements
        {
            get
            {
                // Returns a copy, so changes to the array do not reach the menu.
                return mElements.ToArray();
            }
        }

        public void ReplaceElement(Element aNewElement, int aPositionIndex)
        {
            mElements[aPositionIndex] = aNewElement;
        }

        public void ReplaceAllElements(params Element[] aNewElements)
        {
            mElements.Clear();
            // The indices are left as they are, so the selection must still be within the new
            // length.
            mElements.AddRange(aNewElements);
        }

        public void EnabledIndex(int aIndex)
        {
            // Copy, modify, store back, because Element is a struct.
            Element elem = mElements[aIndex];
            elem.Enabled = true;
            mElements[aIndex] = elem;
        }

        public void DisabledIndex(int aIndex)
        {
            Element elem = mElements[aIndex];
            elem.Enabled = false;
            mElements[aIndex] = elem;
        }

        /// <summary>
        /// Looping wraps around by whole lengths. Example: with 4 items, index 1 and amount -6, the
        /// new index is -5, then -1, then 3. Without looping, the index is clamped to the range 0
        /// to Count-1, which an empty menu also takes.
        /// </summary>
        public void ChangeIndexRelative(int aAmount, bool aLoop)
        {
            int newIndex = mSelectedIndex + aAmount;

            // A zero amount passes through the loop branch unchanged, and ChangeIndex then reports
            // it as refused.
            if (aLoop && mElements.Count > 0)
            {
                // Si no se incrementa/disminuye nunca entrara en el infinito
                if (aAmount < 0)
                {
                    // Lo paso a positivo
                    while (newIndex < 0)
                    {
                        newIndex += mElements.Count;
                    }
                }
                else if (aAmount > 0)
                {
                    while (newIndex >= mElements.Count)
                    {
                        newIndex -= mElements.Count;
                    }
                }
            }
            else
            {
                // At an edge, clamping keeps the same index; for example, at index 0 an amount of
                // -1 gives 0, so ChangeIndex raises OnMenuChangeRefused.
                if (newIndex < 0)
                {
                    newIndex = 0;
                }
                else if (newIndex >= mElements.Count)
                {
                    newIndex = mElements.Count - 1;
                }
            }

            ChangeIndex(newIndex);
        }

        public void ChangeIndex(int aIndex)
        {
            // The index is not range-checked. Setting the same index only raises the refused event
            // and leaves the timer running.
            if (aIndex != mSelectedIndex)
            {
                mPrevIndex = mSelectedIndex;
                mSelectedIndex = aIndex;
                // A reset timer restarts the slide animation for both the new and the previous
                // entry.
                mTime = 0;

                if (OnMenuChange != null)
                {
                    OnMenuChange.Invoke(this);
                }
            }
            else
            {
                if (OnMenuChangeRefused != null)
                {
                    OnMenuChangeRefused.Invoke(this);
                }
            }
        }

        public void TestDraw(Painter aPainter, ImageFont aFont, Vector2D aPos)
        {

            // Rows are CharSize.Y + 1 apart. The selected entry slides right by one character
            // width times the interpolation, while the previous one slides back. Example: with a
            // width of 8 and a value of 0.5, both are offset by 4.
            for (int i = 0; i < mElements.Count; i++)
            {
                int xMov;
                if (mSelectedIndex == i)
                {
                    xMov = (int)(aFont.CharSize.X * SelectionInterpValue);
                }
                else if (mPrevIndex == i)
                {
                    xMov = (int)(aFont.CharSize.X * (1 - SelectionInterpValue));
                }
                else
                {
                    xMov = 0;
                }

                // The selected row is drawn white and the others dark gray; disabled rows use
                // alpha 0.5.
                aPainter.DrawText(mElements[i].Name,
                                  aFont,
                                  new Vector2D(aPos.X + xMov, aPos.Y + (aFont.CharSize.Y + 1) * i),
                                  Alignment.LEFT_TOP,
                                  mSelectedIndex == i ? Palette.WHITE : Palette.DARK_GRAY,
                                  mElements[i].Enabled ? 1 : 0.5f);

            }
        }
    }

}
