/*
 * Carries what App.Run is given; here only the listener that receives the core engine's callbacks.
 */
namespace SelbeVel.Gaming.Generic
{
    public class AppDescriptor
    {
        private IAppListener mListener;
        /// <summary>
        /// May be null.
        /// </summary>
        public IAppListener Listener
        {
            get
            {
                return mListener;
            }
            set
            {
                mListener = value;
            }
        }
    }

}
