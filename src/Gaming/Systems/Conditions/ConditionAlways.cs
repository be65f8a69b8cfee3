/*
 * Condition whose IsTrue returns true for any object, including null.
 */
namespace SelbeVel.Gaming.Systems.Conditions
{
    public class ConditionAlways<T> : ICondition<T>
    {
        #region ICondition<T> Members

        public bool IsTrue(T aObject)
        {
            return true;
        }

        #endregion

        public override string ToString()
        {
            return "Always";
        }
    }

}
