/*
 * An effect applied to an object of type T.
 */
namespace SelbeVel.Gaming.Systems.Actions
{
    public interface IAction<T>
    {
        void Apply(T aObject);
    }

}
