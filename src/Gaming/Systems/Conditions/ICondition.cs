/*
 * A true-or-false test on an object of type T.
 */
namespace SelbeVel.Gaming.Systems.Conditions
{
    public interface ICondition<T>
    {
        bool IsTrue(T aObject);
    }

}
