namespace SelbeVel.Control.HistorySystem
{
    /// <summary>
    /// One entry of the undo/redo history. CanReplace tells whether this state merges with the
    /// given current one, which is then reverted and dropped.
    /// </summary>
    public interface IHistoryState
    {
        void Apply();
        void Revert();
        void RefreshChanges();
        bool CanReplace(IHistoryState aState);
    }

}
