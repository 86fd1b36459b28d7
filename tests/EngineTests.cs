/*
 * Tests the engine through its real loop and by calling its parts directly. ScriptedGame logs its
 * load and run hooks in order, runs Step on each update and DrawStep on each draw, and sends mouse
 * and key events through the engine's own handlers. The run tests check the window's title, size
 * and pixels, the update rate, input state, scene switching and image drawing. The remaining tests
 * call scenes, HUD layers, game objects, GameTime, GameServices, CoreException and Zip with no
 * loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using OpenGameEngine.Base;
using OpenGameEngine.GameObjects;
using OpenGameEngine.Helper;
using OpenGameEngine.Hud;
using OpenGameEngine.Scenes;
using SharpDX;
using Xunit;

namespace OpenGameEngine.Tests
{
    /// <summary>
    /// A game whose every Update runs Step with the update's number, from 1, until Step returns true.
    /// </summary>
    class ScriptedGame : GameEngine
    {
        /// <summary>
        /// Called with the update's number, from 1, and its GameTime; returning true calls Exit.
        /// </summary>
        public Func<int, GameTime, bool> Step;
        /// <summary>
        /// The draw and content hooks default to doing nothing, so a test sets only what it uses.
        /// </summary>
        public Action<DrawEventArgs> DrawStep = e => { };
        public Action<ScriptedGame> Content = game => { };
        public readonly List<string> Calls = new List<string>();
        private int _updates;

        /// <summary>
        /// Content runs inside LoadContent, where tests add scenes and pick the current one. Calls
        /// records the order of the four hooks, which the first test expects to be LoadContent,
        /// BeginRun, UnloadContent, EndRun.
        /// </summary>
        protected override void LoadContent() { Calls.Add("LoadContent"); Content(this); }
        protected override void BeginRun() { base.BeginRun(); Calls.Add("BeginRun"); }
        protected override void UnloadContent() { Calls.Add("UnloadContent"); }
        protected override void EndRun() { base.EndRun(); Calls.Add("EndRun"); }

        protected override void Update(GameTime time)
        {
            base.Update(time);
            if (Step(++_updates, time))
                Exit();
        }

        protected override void Draw(GameTime time)
        {
            base.Draw(time);
            DrawStep(new DrawEventArgs(this, time, RenderTarget2D));
            // Ends a game whose updates stopped, so that its test fails instead of hanging.
            if (time.ElapseTime > 20)
                Exit();
        }

        /// <summary>
        /// Moves the mouse to x, y before the button event, so the engine's mouse location is
        /// already set for it. A release without coordinates moves the mouse back to 0, 0.
        /// </summary>
        public void Mouse(MouseButtons button, bool down, int x = 0, int y = 0)
        {
            var e = new MouseEventArgs(button, 1, x, y, 0);
            MouseMove(e);
            if (down) MouseDown(e); else MouseUp(e);
        }

        public void Key(Keys key, bool down)
        {
            if (down) KeyDown(new KeyEventArgs(key)); else KeyUp(new KeyEventArgs(key));
        }
    }

    class NamedScene : GameScene
    {
        private readonly HudLayer[] _layers;

        /// <summary>
        /// Adds the given layers to the scene's HudLayer list during Load, after base.Load runs.
        /// </summary>
        public NamedScene(string name, params HudLayer[] layers)
        {
            Name = name;
            _layers = layers;
        }

        public override void Load(GameCoreEventArgs e)
        {
            base.Load(e);
            HudLayer.AddRange(_layers);
        }
    }

    /// <summary>
    /// Counts Update and Draw calls instead of drawing, so a test can see which images a scene
    /// reaches.
    /// </summary>
    class CountingImage : HudImage
    {
        public int Updates, Draws;
        public override void Update(GameCoreEventArgs e) { Updates++; }
        public override void Draw(DrawEventArgs e) { Draws++; }
    }

    public class EngineTests
    {
        [Fact]
        public void RunShowsTheSceneWithTheFpsInTheTitleUntilEscape()
        {
            var centred = new HudLabel { Text = "Centred", BackColor = Color.Red };
            var placed = new HudLabel { Text = "Placed", BackColor = Color.Blue, UseCenterPositioning = false, AutoSize = false, ProposedSize = new System.Drawing.SizeF(60, 30) };
            var layer = new HudLayer();
            layer.Labels.AddRange(new[] { centred, placed });
            string title = null;
            System.Drawing.Size clientSize = default;
            System.Drawing.Color centredPixel = default, placedPixel = default;
            double updatesPerSecond = 0;
            var game = new ScriptedGame { Content = g => { g.Scenes.Add(new NamedScene("main", layer)); g.SwitchScene("main"); } };
            game.Step = (n, time) =>
            {
                if (n == 1)
                {
                    centred.Position = new Vector2(10, 20);
                    placed.Position = new Vector2(30, 40);
                }
                // Nothing is read for the first 1.5 seconds, so at 30 updates a second the count
                // covers about 45 updates.
                if (time.ElapseTime < 1.5)
                    return false;
                title = Window.Form.Text;
                clientSize = Window.Form.ClientSize;
                centredPixel = Window.Pixel(centred.ActualBounds.X + 1, centred.ActualBounds.Y + 1);
                // Reads the pixel 58 and 28 pixels in, just inside the far corner of the 60 by 30
                // box, to check that the blue fill covers the whole box.
                placedPixel = Window.Pixel(placed.ActualBounds.X + 58, placed.ActualBounds.Y + 28);
                // Gives the average rate from the start: for example, 45 updates in 1.5 seconds
                // gives 30, and the test accepts 24 to 31.5.
                updatesPerSecond = n / time.ElapseTime;
                // Step returns false here, so the run ends only if the engine acts on Escape.
                game.Key(Keys.Escape, true);
                return false;
            };

            game.Run(new GameConfiguration { UpdatesPerSecond = 30 });

            // No title is configured, so the expected title starts with the engine's default and
            // is followed by the frame rate.
            Assert.StartsWith("Example Title - FPS: ", title);
            Assert.Equal(new System.Drawing.Size(800, 600), clientSize);
            Assert.InRange(updatesPerSecond, 30 * 0.8, 30 * 1.05);
            Assert.True(game.FramePerSecond > 30);
            Assert.Equal(new[] { "LoadContent", "BeginRun", "UnloadContent", "EndRun" }, game.Calls);
            Assert.Empty(Application.OpenForms);

            var size = centred.ActualSize;
            Assert.True(size.Width > 0 && size.Height > 0);
            // A centred label is expected to have its middle at the 800 by 600 window's centre
            // plus its position. A 50 by 20 label at 10, 20 would start at 385, 310.
            Assert.Equal(new Vector2(400 - size.Width / 2 + 10, 300 - size.Height / 2 + 20), centred.ActualPosition);
            // The placed label uses its own position and its fixed 60 by 30 size, because centring
            // and autosize are off.
            Assert.Equal(new RectangleF(30, 40, 60, 30), placed.GetRectangleCollider());
            Assert.Equal(System.Drawing.Color.FromArgb(255, 0, 0), centredPixel);
            Assert.Equal(System.Drawing.Color.FromArgb(0, 0, 255), placedPixel);
        }

        [Fact]
        public void InputStateFollowsTheWindowAndKeepsThePreviousUpdate()
        {
            var seen = new List<bool>();
            Vector2 location = default;
            var game = new ScriptedGame();
            game.Step = (n, time) =>
            {
                if (n == 1)
                {
                    game.Mouse(MouseButtons.Left, true, 5, 6);
                    game.Key(Keys.Space, true);
                    location = game.CurrentMouseStateInfo.MouseLocation;
                }
                if (n == 2)
                {
                    game.Mouse(MouseButtons.Left, false);
                    game.Key(Keys.Space, false);
                }
                // Records four values per update: the left button now and before, then Space now
                // and before.
                seen.AddRange(new[] { game.CurrentMouseStateInfo[MouseButtons.Left], game.PreviousMouseStateInfo[MouseButtons.Left],
                    game.CurrentKeyboardStateInfo[Keys.Space], game.PreviousKeyboardStateInfo[Keys.Space] });
                return n == 3;
            };

            game.Run(new GameConfiguration { UpdatesPerSecond = 200 });

            Assert.Equal(new Vector2(5, 6), location);
            // Update 1 sees the press only in the current state. Update 2, after the release, sees
            // it only in the previous state, which holds update 1's state. Update 3 sees nothing
            // down.
            Assert.Equal(new[] { true, false, true, false, false, true, false, true, false, false, false, false }, seen);
        }

        [Fact]
        public void ScenesAreLoadedOnTheirFirstUpdateAndClearDisposesThem()
        {
            var first = new NamedScene("first");
            var second = new NamedScene("second");
            var seen = new List<object>();
            var game = new ScriptedGame { Content = g => { g.Scenes.Add(first); g.Scenes.Add(second); g.SwitchScene("first"); } };
            game.Step = (n, time) =>
            {
                if (n == 1)
                {
                    game.SwitchScene("second");
                    // Right after the switch, second is current and named but not yet loaded,
                    // while first was loaded by update 1.
                    seen.AddRange(new object[] { first.IsLoaded, second.IsLoaded, game.CurrentScene, game.SceneName });
                    return false;
                }
                seen.Add(second.IsLoaded);
                game.CurrentScene = null;
                seen.Add(game.SceneName);
                // Clearing the list is expected to dispose both scenes, which sets their names to
                // null.
                game.Scenes.Clear();
                return true;
            };

            game.Run(new GameConfiguration { UpdatesPerSecond = 200 });

            Assert.Equal(new object[] { true, false, second, "second", true, null }, seen);
            Assert.Null(first.Name);
            Assert.Null(second.Name);
        }

        [Fact]
        public void DrawImageDrawsALoadedPngIntoItsRectangle()
        {
            var png = new MemoryStream();
            // A 4 by 4 lime image, saved as a PNG into memory and rewound before it is loaded.
            using (var source = new System.Drawing.Bitmap(4, 4))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(source))
                    graphics.Clear(System.Drawing.Color.Lime);
                source.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            }
            png.Position = 0;
            Drawing.Bitmap image = Drawing.Bitmap.LoadFromStream(png);
            var pixels = new List<System.Drawing.Color>();
            // Drawn each frame stretched into the 40 by 20 rectangle at 10, 10, which spans x 10
            // to 50 and y 10 to 30.
            var game = new ScriptedGame { DrawStep = e => e.DrawImage(image, new RectangleF(10, 10, 40, 20)) };
            game.Step = (n, time) =>
            {
                if (n < 3)
                    return false;
                // Point 30, 20 lies inside the drawn rectangle, and 55, 20 lies outside it, where
                // the cleared black must remain.
                pixels.Add(Window.Pixel(30, 20));
                pixels.Add(Window.Pixel(55, 20));
                return true;
            };

            game.Run(new GameConfiguration { UpdatesPerSecond = 200 });

            Assert.Equal(4, image.Width);
            Assert.Equal(new[] { System.Drawing.Color.FromArgb(0, 255, 0), System.Drawing.Color.FromArgb(0, 0, 0) }, pixels);
        }

        [Fact]
        public void SceneLoadsVisibleLayersAndUpdatesAndDrawsWhatIsShown()
        {
            var shown = new CountingImage { Visible = true, Enabled = true };
            var hidden = new CountingImage { Visible = false, Enabled = true };
            var disabled = new CountingImage { Visible = true, Enabled = false };
            var inHiddenLayer = new CountingImage { Visible = true, Enabled = true };
            var layer = new HudLayer();
            layer.Images.AddRange(new[] { shown, hidden, disabled });
            var hiddenLayer = new HudLayer { Visible = false };
            hiddenLayer.Images.Add(inHiddenLayer);
            var scene = new NamedScene("scene", layer, hiddenLayer);
            // A DrawEventArgs with no game, time or render target serves as the arguments for
            // Load, Update and Draw alike.
            var e = new DrawEventArgs(null, null, null);

            // Updating the scene before Load must throw InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => scene.Update(e));
            scene.Load(e);
            scene.Update(e);
            scene.Draw(e);

            // Images in a visible layer are expected to be loaded whatever their own flags; images
            // in a hidden layer are not loaded at all.
            Assert.Equal(new[] { true, true, true, false }, new[] { shown.IsLoaded, hidden.IsLoaded, disabled.IsLoaded, inHiddenLayer.IsLoaded });
            // Only an image that is both visible and enabled is expected to be updated.
            Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { shown.Updates, hidden.Updates, disabled.Updates, inHiddenLayer.Updates });
            // Drawing is expected to need only visibility, so the disabled image is still drawn.
            Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { shown.Draws, hidden.Draws, disabled.Draws, inHiddenLayer.Draws });
            Assert.True(scene.Equals(scene));
            Assert.False(scene.Equals(new NamedScene("scene")));

            // Dispose is expected to set the scene's name and the layer's image list to null.
            scene.Dispose();
            Assert.Null(scene.Name);
            Assert.Null(layer.Images);
        }

        [Fact]
        public void LayerListsLabelsBeforeImagesUntilDisposed()
        {
            var layer = new HudLayer();
            var image = new HudImage();
            var label = new HudLabel();
            layer.Images.Add(image);
            layer.Labels.Add(label);

            // Labels are expected to come before images, whatever order they were added in.
            Assert.Equal(new GameObject[] { label, image }, layer.GetElements());
            layer.Dispose();
            // After Dispose, GetElements throws NullReferenceException.
            Assert.Throws<NullReferenceException>(() => layer.GetElements());
        }

        [Fact]
        public void GameObjectLoadsDefaultsAndCollidesWithinItsRadius()
        {
            var image = new HudImage { Scale = 3, Position = new Vector2(7, 7) };
            // Load is expected to reset Scale to 1 and Position to zero and to give a GUID as
            // Name, undoing the values set before it.
            image.Load(new GameCoreEventArgs(null, null));

            Assert.True(image.IsLoaded);
            Assert.Equal(1, image.Scale);
            Assert.Equal(Vector2.Zero, image.Position);
            Assert.True(Guid.TryParse(image.Name, out _));

            image.Position = new Vector2(100, 50);
            image.CollisionRadius = 5;
            // The collider is a square with sides twice the radius, centred on the position: 100 -
            // 5, 50 - 5, 10 by 10.
            Assert.Equal(new RectangleF(95, 45, 10, 10), image.GetRectangleCollider());
        }

        [Fact]
        public void GameTimeCountsFromThePreviousUpdateLeavingPausesOut()
        {
            var time = new GameTime();
            time.Start();
            System.Threading.Thread.Sleep(50);
            time.Update();
            time.Stop();
            System.Threading.Thread.Sleep(200);
            time.Start();
            System.Threading.Thread.Sleep(50);

            // About 50 ms of running time passed since the last Update. The 200 ms while stopped
            // must not count, so the result must fall between 0.04 and 0.15 seconds.
            Assert.InRange(time.Update(), 0.04, 0.15);
            // ElapseTime, in seconds, counts both running spans, about 100 ms, again without the
            // pause.
            Assert.InRange(time.ElapseTime, 0.09, 0.2);
        }

        interface IScore { }
        class Score : IScore { }

        [Fact]
        public void ServiceIsFoundByTheTypeItWasAddedAs()
        {
            var services = new GameServices();
            var score = new Score();
            services.AddService<IScore>(score);

            // A service is stored under the type argument given to AddService, so looking it up by
            // its concrete type finds nothing.
            Assert.Same(score, services.GetService(typeof(IScore)));
            Assert.Null(services.GetService(typeof(Score)));
        }

        [Fact]
        public void CoreExceptionNamesItsModule()
        {
            var unknown = new CoreException("Broken", null, null);
            var known = new CoreException("Broken", "Loader", null);

            Assert.Equal("Unknown", unknown.Module);
            // ToString is expected to list the HResult, module and message, each in brackets on
            // its own line.
            Assert.Equal("HRESULT: [" + known.HResult + "]" + Environment.NewLine + "Module: [Loader]" + Environment.NewLine + "Message: [Broken]" + Environment.NewLine, known.ToString());
        }

        [Fact]
        public void ZipExtractsAnEntryFromItsStartAndFailsOnAMissingOne()
        {
            string path = Path.GetTempFileName();
            using (var archive = new Ionic.Zip.ZipFile())
            {
                archive.AddEntry("level.txt", "ten rows");
                archive.Save(path);
            }
            var zip = new Zip(path);

            Assert.Equal("ten rows", new StreamReader(zip.Extract("level.txt")).ReadToEnd());
            // A missing entry is expected to throw NullReferenceException rather than return null.
            // The temporary file is deleted only if both assertions pass.
            Assert.Throws<NullReferenceException>(() => zip.Extract("missing.txt"));
            File.Delete(path);
        }
    }
}
