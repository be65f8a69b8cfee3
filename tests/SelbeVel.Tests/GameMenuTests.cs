/*
 * Tests GameMenu through its events: every menu built by Menu appends each event to the one
 * mEvents list, so a test asserts the exact sequence of moves, selections, refusals and cancels;
 * the draw test instead reads the stub core's log.
 */
using System.Collections.Generic;
using System.IO;

using SelbeVel.Gaming.Systems.Hud;
using SelbeVel.General;
using SelbeVel.Graphics;
using SelbeVel.Stubs;
using Xunit;

namespace SelbeVel.Tests
{
    public class GameMenuTests
    {
        private List<string> mEvents = new List<string>();

        private GameMenu Menu(float aSelectTime, int aDefaultIndex, int aCount)
        {
            GameMenu.Element[] elements = new GameMenu.Element[aCount];
            for (int i = 0; i < aCount; i++)
            {
                elements[i] = new GameMenu.Element("Item" + i, "cmd" + i);
            }
            GameMenu menu = new GameMenu(aSelectTime, aDefaultIndex, elements);
            menu.OnMenuSelect += (m, c) => mEvents.Add("select " + c);
            menu.OnMenuSelectRefused += (m, c) => mEvents.Add("refused " + c);
            menu.OnMenuChange += m => mEvents.Add("change " + m.SelectedIndex);
            menu.OnMenuChangeRefused += m => mEvents.Add("change refused");
            menu.OnMenuCancel += m => mEvents.Add("cancel");
            return menu;
        }

        [Fact]
        public void RelativeMovesLoopOrClamp()
        {
            GameMenu menu = Menu(0, -1, 4);

            // From 0: +1 gives 1; looping -6 gives 3, as (1 - 6) mod 4; looping +2 gives 1; +5
            // without looping clamps to 3; +1 at 3 cannot move and is refused.
            // PreviousSelectedIndex is 1, where the last accepted move started.
            menu.ChangeIndexRelative(1, false);
            menu.ChangeIndexRelative(-6, true);
            menu.ChangeIndexRelative(2, true);
            menu.ChangeIndexRelative(5, false);
            menu.ChangeIndexRelative(1, false);

            Assert.Equal(new[] { "change 1", "change 3", "change 1", "change 3", "change refused" }, mEvents);
            Assert.Equal(1, menu.PreviousSelectedIndex);
        }

        [Fact]
        public void AnEmptyLoopingMenuReturns()
        {
            GameMenu menu = Menu(0, -1, 0);

            // With no items a looping move must not fail; the test only requires one event per
            // call, of whatever kind.
            menu.ChangeIndexRelative(-1, true);
            menu.ChangeIndexRelative(1, true);

            Assert.Equal(2, mEvents.Count);
        }

        [Fact]
        public void EnterSelectsEnabledAndRefusesDisabled()
        {
            GameMenu menu = Menu(0, -1, 2);
            menu.DisabledIndex(1);

            menu.EnterSelected();
            // Moving onto a disabled item is allowed; only Enter on it is refused.
            menu.ChangeIndex(1);
            menu.EnterSelected();

            Assert.Equal(new[] { "select cmd0", "change 1", "refused cmd1" }, mEvents);
        }

        [Fact]
        public void CancelWithoutDefaultCancelsAndWithOneJumpsFirst()
        {
            // With no default index Cancel raises OnMenuCancel at once; this menu's events land in
            // mEvents too.
            Menu(0, -1, 3).Cancel();
            GameMenu menu = Menu(0, 0, 3);
            menu.ChangeIndex(2);
            // Away from default 0, Cancel first moves there; the second Cancel, already on it,
            // cancels.
            menu.Cancel();
            menu.Cancel();

            Assert.Equal(new[] { "cancel", "change 2", "change 0", "cancel" }, mEvents);
        }

        [Fact]
        public void SelectionInterpValueFollowsUpdateUpToOne()
        {
            GameMenu menu = Menu(0.5f, -1, 2);
            menu.ChangeIndex(1);

            menu.Update(0.125f);
            // 0.125 s of a 0.5 s select time gives 0.25; the next update passes 1, where the value
            // stops.
            Assert.Equal(0.25f, menu.SelectionInterpValue);
            menu.Update(1);
            Assert.Equal(1, menu.SelectionInterpValue);
        }

        [Fact]
        public void TestDrawPlacesEachGlyphWithItsTint()
        {
            StringWriter log = new StringWriter();
            StubCore core = new StubCore(320, 240, log);
            Dictionary<char, IImage> glyphs = new Dictionary<char, IImage>();
            foreach (char c in "ABC")
            {
                glyphs[c] = core.CreateImage(8, 10, Palette.WHITE);
            }
            GameMenu menu = new GameMenu(0.5f, -1,
                new GameMenu.Element("A", "a"), new GameMenu.Element("B C", "b"), new GameMenu.Element("C", "c"));
            menu.DisabledIndex(2);
            menu.ChangeIndex(1);
            menu.Update(0.125f);

            menu.TestDraw(new Painter(core.MainSurface), new ImageFont(new Vector2D(8, 10), glyphs), new Vector2D(4, 6));

            // Rows are 11 apart from y 6. The selected row is shifted 2 right and the previous one
            // 6 right; the space draws nothing, so C sits at 6 + 2 * 8 = 22. Only the selected row
            // is white, and the disabled row has half alpha.
            Assert.Equal(new[]
            {
                "Draw 8x10 at 10,6 scale 1,1 tint 0.25,0.25,0.25,1 NORMAL",
                "Draw 8x10 at 6,17 scale 1,1 tint 1,1,1,1 NORMAL",
                "Draw 8x10 at 22,17 scale 1,1 tint 1,1,1,1 NORMAL",
                "Draw 8x10 at 4,28 scale 1,1 tint 0.25,0.25,0.25,0.5 NORMAL"
            }, log.ToString().TrimEnd().Split(log.NewLine));
        }
    }

}
