/*
 * Checks that ActionCode passes its argument to the wrapped delegate and that ConditionAlways
 * holds for every input, null included.
 */
using SelbeVel.Gaming.Systems.Actions;
using SelbeVel.Gaming.Systems.Conditions;
using Xunit;

namespace SelbeVel.Tests
{
    public class ActionConditionTests
    {
        [Fact]
        public void ActionCodeAppliesItsDelegate()
        {
            string seen = null;
            // The lambda stores its argument in seen, so the assert proves the call reached the
            // delegate.
            IAction<string> action = new ActionCode<string>(o => seen = o);

            action.Apply("hit");

            Assert.Equal("hit", seen);
        }

        [Fact]
        public void ConditionAlwaysHoldsForAnythingAndNull()
        {
            ICondition<string> condition = new ConditionAlways<string>();

            Assert.True(condition.IsTrue("x"));
            Assert.True(condition.IsTrue(null));
        }
    }

}
