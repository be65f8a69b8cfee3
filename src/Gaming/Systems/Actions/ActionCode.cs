/*
 * Wraps a delegate as an IAction<T>, so Apply runs the stored code on the given object.
 */
namespace SelbeVel.Gaming.Systems.Actions
{
    public struct ActionCode<T> : IAction<T>
    {
        public delegate void code(T o);

        private code mCode;

        public ActionCode(code aCode)
        {
            mCode = aCode;
        }

        #region IAction<T> Members

        public void Apply(T aObject)
        {
            // A default-constructed struct holds no delegate, so Apply on it throws
            // NullReferenceException.
            mCode.Invoke(aObject);
        }

        #endregion

        public override string ToString()
        {
            return "ExecuteCode[" + mCode + "]";
        }
    }

}
