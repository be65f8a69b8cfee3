/*
 * Runs a console demo of a menu on the stub core, which writes its clears and draws to the
 * console. A SimpleGame whose one state is MenuState is the listener that App.Run starts. Each
 * command-line argument is parsed as a ConsoleKey and becomes the core's keyboard state for one
 * 0.25 s frame, in which MenuState turns held keys into menu moves and then draws the menu. The
 * loop stops early once the second callback given to SimpleGame has set ended; choosing Quit
 * closes App.
 */
using System;
using System.Collections.Generic;

using SelbeVel.Gaming.General;
using SelbeVel.Gaming.Generic;
using SelbeVel.Gaming.Systems.Hud;
using SelbeVel.General;
using SelbeVel.Graphics;
using SelbeVel.Stubs;

namespace SelbeVel.Example
{
    /// <summary>
    /// The example's only game state: a menu moved by the keys held in each frame.
    /// </summary>
    public class MenuState : IGameState
    {
        private GameMenu mMenu;
        private ImageFont mFont;

        public MenuState(ImageFont aFont)
        {
            mFont = aFont;
            // Select time 0.5 and default index 2, so Cancel while away from Quit first jumps to
            // Quit, as the menu tests show for a default index.
            mMenu = new GameMenu(0.5f, 2,
                new GameMenu.Element("Start", "start"),
                new GameMenu.Element("Options", "options"),
                new GameMenu.Element("Quit", "quit"));
            // Options can still be reached, but Enter on it raises OnMenuSelectRefused instead of
            // OnMenuSelect.
            mMenu.DisabledIndex(1);

            mMenu.OnMenuChange += m => Console.WriteLine("Menu: " + m.SelectedElement.Name + " selected");
            mMenu.OnMenuChangeRefused += m => Console.WriteLine("Menu: move refused");
            mMenu.OnMenuSelectRefused += (m, c) => Console.WriteLine("Menu: " + c + " refused");
            mMenu.OnMenuCancel += m => Console.WriteLine("Menu: cancelled");
            mMenu.OnMenuSelect += (m, c) =>
            {
                Console.WriteLine("Menu: " + c + " chosen");
                if (c == "quit")
                {
                    // During a frame the stub core delays OnClose until that frame's render has
                    // run.
                    App.Close();
                }
            };
        }

        public void Update(float aDt)
        {
            KeyboardState keys = Keyboard.State;
            if (keys.IsKeyDown(ConsoleKey.DownArrow))
            {
                // Looping moves wrap around, so Down on Quit lands on Start.
                mMenu.ChangeIndexRelative(1, true);
            }
            if (keys.IsKeyDown(ConsoleKey.UpArrow))
            {
                mMenu.ChangeIndexRelative(-1, true);
            }
            if (keys.IsKeyDown(ConsoleKey.Enter))
            {
                mMenu.EnterSelected();
            }
            if (keys.IsKeyDown(ConsoleKey.Escape))
            {
                mMenu.Cancel();
            }
            // Comes after the input so the selection timer advances by this frame's delta after
            // any move.
            mMenu.Update(aDt);
        }

        public void Render(float aDt)
        {
            mMenu.TestDraw(new Painter(App.Display.MainSurface), mFont, new Vector2D(8, 8));
        }

        public void Dispose()
        {
            mMenu.Dispose();
        }
    }

    public static class Program
    {
        /// <summary>
        /// Each argument is a ConsoleKey name held for one frame of 0.25 s.
        /// </summary>
        public static void Main(string[] aArgs)
        {
            StubCore core = new StubCore(160, 120, Console.Out);
            Dictionary<char, IImage> glyphs = new Dictionary<char, IImage>();
            foreach (char c in "StartOptionsQuit")
            {
                // Only letters of the three labels get glyphs; each stub image logs one line when
                // drawn.
                glyphs[c] = core.CreateImage(8, 8, Palette.WHITE);
            }
            ImageFont font = new ImageFont(new Vector2D(8, 8), glyphs);

            bool ended = false;
            SimpleGame game = new SimpleGame(new MenuState(font), 1,
                () => Console.WriteLine("Game started"),
                () => { ended = true; Console.WriteLine("Game ended"); });
            App.Run(new AppDescriptor() { Listener = game }, core);

            for (int i = 0; i < aArgs.Length && !ended; i++)
            {
                Console.WriteLine("Frame " + (i + 1) + ": " + aArgs[i]);
                // Enum.Parse throws on a name that is not a ConsoleKey, which ends the run;
                // exactly one key is held in each frame.
                core.KeyboardState = new KeyboardState(Enum.Parse<ConsoleKey>(aArgs[i]));
                core.RunFrame(0.25f);
            }

            if (!ended)
            {
                // Outside a frame the stub core raises OnClose at once.
                App.Close();
            }
        }
    }

}
