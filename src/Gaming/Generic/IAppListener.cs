namespace SelbeVel.Gaming.Generic
{
    /// <summary>
    /// What App hands the core engine's callbacks to.
    /// </summary>
    public interface IAppListener
    {
        void Start();
        void End();
        void Update(float aDt);
        void Render(float aDt);
        void LosesFocus();
        void RegainFocus();
        void LostDevice();
    }

}
