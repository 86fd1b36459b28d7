/*
 * Runs the chopper game through the real loop at 200 updates a second and checks how it flies.
 * ScriptedHelicopterGame records the chopper's height and image index after each update, then runs
 * a script step that may press buttons or keys and ends the run when the step returns true. The
 * tests compare the recorded height changes, image indices and pixels with expected values. The
 * last test drives a menu chopper by calling Load and Update itself, with no game.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using ChopperGame;
using OpenGameEngine.Base;
using SharpDX;
using Xunit;

namespace OpenGameEngine.Tests
{
    /// <summary>
    /// The game as it starts, whose every Update runs Step with the update's number, from 1, until
    /// Step returns true.
    /// </summary>
    class ScriptedHelicopterGame : HelicopterGame
    {
        /// <summary>
        /// Called with the update's number after that update's height and image are recorded, so
        /// any input it sends first moves the chopper in the following update.
        /// </summary>
        public Func<int, bool> Step;
        public readonly List<float> Heights = new List<float>();
        public readonly List<int> Frames = new List<int>();
        public GameCoreEventArgs CoreArgs;
        private int _updates;

        public Chopper Chopper
        {
            get { return Player; }
        }

        protected override void Update(GameTime time)
        {
            base.Update(time);
            CoreArgs = new GameCoreEventArgs(this, time);
            // Recorded after base.Update, so Heights[0] is the height after the chopper's first
            // update, not its starting height.
            Heights.Add(Player.Position.Y);
            Frames.Add(ChopperTests.Frame(Player));
            if (Step(++_updates))
                Exit();
        }

        protected override void Draw(GameTime time)
        {
            base.Draw(time);
            // Ends a game whose updates stopped, so that its test fails instead of hanging.
            if (time.ElapseTime > 20)
                Exit();
        }

        public void Mouse(MouseButtons button, bool down)
        {
            if (down) MouseDown(new MouseEventArgs(button, 1, 0, 0, 0)); else MouseUp(new MouseEventArgs(button, 1, 0, 0, 0));
        }

        public void Key(Keys key, bool down)
        {
            if (down) KeyDown(new KeyEventArgs(key)); else KeyUp(new KeyEventArgs(key));
        }

        public float[] Moves()
        {
            // Move i is the change made by update i + 2. With no recorded height the length is -1,
            // and creating the array throws OverflowException.
            var moves = new float[Heights.Count - 1];
            for (int i = 0; i < moves.Length; i++)
                moves[i] = Heights[i + 1] - Heights[i];
            return moves;
        }

        public static ScriptedHelicopterGame Run(Func<ScriptedHelicopterGame, int, bool> step)
        {
            var game = new ScriptedHelicopterGame();
            game.Step = n => step(game, n);
            game.Run(new GameConfiguration { UpdatesPerSecond = 200 });
            return game;
        }
    }

    public class ChopperTests
    {
        static readonly System.Drawing.Color Body = System.Drawing.Color.FromArgb(40, 160, 60);
        static readonly System.Drawing.Color Wreck = System.Drawing.Color.FromArgb(200, 60, 40);

        /// <summary>
        /// The index of the image that the chopper draws.
        /// </summary>
        internal static int Frame(Chopper chopper)
        {
            // Reads the private field HelicopterIndex by reflection. If the field is renamed,
            // GetField returns null and this throws NullReferenceException; a value that is not an
            // int fails the cast.
            return (int)typeof(Chopper).GetField("HelicopterIndex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chopper);
        }

        /// <summary>
        /// Each move may differ by 0.001 from its expected value, to allow for float rounding in
        /// summed velocities.
        /// </summary>
        static void AssertMoves(float[] expected, float[] moves, int from)
        {
            for (int i = 0; i < expected.Length; i++)
                Assert.InRange(moves[from + i], expected[i] - 0.001f, expected[i] + 0.001f);
        }

        [Fact]
        public void StartShowsTheChopperAtItsPlace()
        {
            RectangleF bounds = default;
            System.Drawing.Color shown = default;
            ScriptedHelicopterGame.Run((game, n) =>
            {
                if (n == 1)
                    bounds = game.Chopper.ActualBounds;
                else
                    shown = Window.Pixel(bounds.X + 36, bounds.Y + 18);
                return n == 2;
            });

            // The first update after Load already moves it by its starting velocity, -1 + 0.4.
            Assert.Equal(new RectangleF(120, 282 - 0.6f, 73, 36), bounds);
            Assert.Equal(Body, shown);
        }

        [Fact]
        public void ChopperFallsAndClimbsWhileTheLeftButtonOrSpaceIsHeld()
        {
            ScriptedHelicopterGame flight = ScriptedHelicopterGame.Run((game, n) =>
            {
                if (n == 25) game.Mouse(MouseButtons.Left, true);
                if (n == 85) game.Mouse(MouseButtons.Left, false);
                if (n == 86) game.Mouse(MouseButtons.Right, true);
                if (n == 87) game.Key(Keys.Space, true);
                if (n == 88) game.Key(Keys.Space, false);
                if (n == 89) game.Key(Keys.A, true);
                return n == 90;
            });
            float[] moves = flight.Moves();

            // Moves 0 to 2 are updates 2 to 4: starting from the first update's -0.6, each update
            // adds 0.4, giving -0.2, 0.2 and 0.6.
            AssertMoves(new[] { -0.2f, 0.2f, 0.6f }, moves, 0);
            // The fall is expected to hold at 7 through update 25. The press made after update 25
            // first shows in update 26, where the move drops by 0.24 to 6.76, then to 6.52.
            AssertMoves(new[] { 7f, 7f, 7f, 6.76f, 6.52f }, moves, 21);
            // Updates 84 and 85 climb at -6. The release adds 0.4 in updates 86 and 87, because
            // the right button changes nothing. Space held for update 88 subtracts 0.24, giving
            // -5.44. After its release, and with the A key, the 0.4 steps resume.
            AssertMoves(new[] { -6f, -6f, -5.6f, -5.2f, -5.44f, -5.04f, -4.64f }, moves, 82);
        }

        [Fact]
        public void RotorTurnsEveryUpdateWhileClimbingAndEveryFifthWhileFalling()
        {
            ScriptedHelicopterGame flight = ScriptedHelicopterGame.Run((game, n) =>
            {
                if (n == 11) game.Key(Keys.Space, true);
                return n == 15;
            });

            // While falling, the image advances on updates 5 and 10, every fifth, cycling 0, 1, 2.
            // Space pressed after update 11 makes it advance on each of updates 12 to 15, wrapping
            // from 2 to 0.
            Assert.Equal(new[] { 0, 0, 0, 0, 1, 1, 1, 1, 1, 2, 2, 0, 1, 2, 0 }, flight.Frames);
        }

        [Fact]
        public void CrashedChopperStopsAndShowsTheWreck()
        {
            System.Drawing.Color shown = default;
            ScriptedHelicopterGame crash = ScriptedHelicopterGame.Run((game, n) =>
            {
                if (n == 3) game.Chopper.Crashed = true;
                if (n == 6) shown = Window.Pixel(game.Chopper.Position.X + 36, game.Chopper.Position.Y + 18);
                return n == 6;
            });

            // Crashed is set after update 3, so the heights after updates 4 and 6 must match, and
            // the image index becomes 3, outside the rotor's cycle.
            Assert.Equal(crash.Heights[3], crash.Heights[5]);
            Assert.Equal(3, crash.Frames[5]);
            Assert.Equal(Wreck, shown);
        }

        [Fact]
        public void LoadAgainRestartsTheChopper()
        {
            ScriptedHelicopterGame restart = ScriptedHelicopterGame.Run((game, n) =>
            {
                if (n == 1) game.Mouse(MouseButtons.Left, true);
                // Load is called after update 10 while the left button is still held. Update 11
                // must then repeat the first update's move to 282 - 0.6, with power off.
                if (n == 10) game.Chopper.Load(game.CoreArgs);
                return n == 11;
            });

            Assert.Equal(282 - 0.6f, restart.Heights[10]);
            Assert.False(restart.Chopper.Power);
        }

        [Fact]
        public void MenuChopperStaysPutWhileItsBladesTurn()
        {
            var chopper = new Chopper(true);
            // With a null game and time, this chopper's Load and Update are expected to work,
            // keeping its place while the image advances on the fifth update.
            var e = new GameCoreEventArgs(null, null);
            chopper.Load(e);
            for (int i = 0; i < 5; i++)
                chopper.Update(e);

            Assert.Equal(new Vector2(120, 282), chopper.Position);
            Assert.Equal(1, Frame(chopper));
        }
    }
}
