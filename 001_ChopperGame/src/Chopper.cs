namespace ChopperGame
{
    public class Chopper : OpenGameEngine.GameObjects.GameObject
    {
        float Acceleration;
        float BladeCounter = 0;
        float BladeSpeed;
        OpenGameEngine.Drawing.Bitmap[] HelicopterImages;
        int HelicopterIndex = 0;
        /// <summary>
        /// The maximum gravity that can be applied to the player's chopper.
        /// </summary>
        float MaxGravity;
        /// <summary>
        /// The maximum velocity that the player can achieve upwards.
        /// </summary>
        float MaxVelocity;
        int Width, Height;
        SharpDX.Vector2 PlayerPosition;
        bool Menu;
        /// <summary>
        /// The power usage by the player, determines if the player is accellerating or not.
        /// </summary>
        public bool Power = false;
        /// <summary>
        /// The speed the chopper is currently traveling at.
        /// </summary>
        float Velocity;
        /// <summary>
        /// The sound played while the chopper is flying.
        /// </summary>
        public OpenGameEngine.Audio.AudioPlayer FlyingSound { get; private set; }
        /// <summary>
        /// The size of the entity.
        /// </summary>
        public System.Drawing.SizeF Size
        {
            get
            {
                return new System.Drawing.SizeF(Width, Height);
            }
        }

        /// <summary>
        /// Flags the object as crashed and stops any movement.
        /// </summary>
        public bool Crashed { get; set; } = false;
        /// <summary>
        /// The actual bounds of the player.
        /// </summary>
        public SharpDX.RectangleF ActualBounds
        {
            get
            {
                // Built from Position and the fixed Size, so these bounds follow the chopper as Y
                // changes.
                return new SharpDX.RectangleF(Position.X, Position.Y, Size.Width, Size.Height);
            }
        }

        /// <summary>
        /// The position of the player.
        /// </summary>
        public override SharpDX.Vector2 Position
        {
            get
            {
                return PlayerPosition;
            }
            set
            {
                PlayerPosition = value;
            }
        }

        /// <summary>
        /// Constrcuts an instance of the <see cref="Chopper"/> class.
        /// </summary>
        public Chopper()
        {
            Enabled = true;
        }
        /// <summary>
        /// Constrcuts an instance of the <see cref="Chopper"/> class.
        /// </summary>
        public Chopper(bool menu)
            : this()
        {
            Menu = menu;
        }

        /// <summary>
        /// Loads content that this object requires.
        /// </summary>
        /// <param name="e">Game Core event arguments.</param>
        public override void Load(OpenGameEngine.Base.GameCoreEventArgs e)
        {
            base.Load(e);

            // These flags are set so the mouse and key handlers below receive input.
            AcceptsKeyboardInput = true;
            AcceptsMouseInput = true;

            // These values reset every flight field, so calling Load again restarts the chopper.
            Position = new SharpDX.Vector2(120, 282);
            Acceleration = 0.4f;
            BladeCounter = 0;
            BladeSpeed = 5;
            HelicopterIndex = 0;
            HelicopterImages = new OpenGameEngine.Drawing.Bitmap[4];
            Width = 73;
            Height = 36;
            // Loads helicopter1.png to helicopter4.png relative to the working directory. The last
            // file must be the wreck image. A missing file throws and aborts Load.
            for (int i = 0; i < HelicopterImages.Length; i++)
                using (System.IO.FileStream stream = System.IO.File.OpenRead("Assets\\helicopter" + (i + 1) + ".png"))
                this.HelicopterImages[i] = OpenGameEngine.Drawing.Bitmap.LoadFromStream(stream);
            MaxGravity = 7;
            MaxVelocity = 6;
            // Power is cleared here so that a button still held from the previous run does not
            // start a climb.
            Power = false;
            // Starting at -1 gives a slight climb before gravity takes over.
            Velocity = -1;
            Visible = true;
        }
        /// <summary>
        /// Handles mouse down events.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        /// <param name="button">Button that was pressed.</param>
        public override void MouseDown(OpenGameEngine.Base.GameCoreEventArgs e, System.Windows.Forms.MouseButtons button)
        {
            base.MouseDown(e, button);

            // Only the left button controls power. Other buttons are passed to the base class and
            // otherwise ignored.
            if (button == System.Windows.Forms.MouseButtons.Left)
                Power = true;
        }
        /// <summary>
        /// Handles mouse up events.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        /// <param name="button">Button that was released.</param>
        public override void MouseUp(OpenGameEngine.Base.GameCoreEventArgs e, System.Windows.Forms.MouseButtons button)
        {
            base.MouseUp(e, button);

            if (button == System.Windows.Forms.MouseButtons.Left)
                Power = false;
        }
        /// <summary>
        /// Handles key down events.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        /// <param name="key">The key that was pressed down.</param>
        public override void KeyDown(OpenGameEngine.Base.GameCoreEventArgs e, System.Windows.Forms.Keys key)
        {
            base.KeyDown(e, key);

            // Space works alongside the mouse. Releasing either one clears Power even if the other
            // is still held.
            if (key == System.Windows.Forms.Keys.Space)
                Power = true;
        }
        /// <summary>
        /// Handles key up events.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        /// <param name="key">The key that was pressed up.</param>
        public override void KeyUp(OpenGameEngine.Base.GameCoreEventArgs e, System.Windows.Forms.Keys key)
        {
            base.KeyUp(e, key);

            if (key == System.Windows.Forms.Keys.Space)
                Power = false;
        }

        /// <summary>
        /// Updates the player state.
        /// </summary>
        /// <param name="e">Game Core event arguments.</param>
        public override void Update(OpenGameEngine.Base.GameCoreEventArgs e)
        {
            base.Update(e);
            UpdateHelicopter();
        }

        void UpdateHelicopter()
        {
            if (!Crashed)
            {
                // On the menu the chopper stays in place, but the blades keep turning because the
                // animation below is outside this check.
                if (!Menu)
                {
                    if (Power)
                    {
                        BladeSpeed = 1;
                        // Climbing gains only 0.6 of the fall rate, 0.24 per update, capped at -6.
                        // Going from -1 to -6 takes about 21 updates.
                        Velocity -= Acceleration * 0.6f;
                        if (Velocity < -MaxVelocity)
                            Velocity = -MaxVelocity;
                    }
                    else
                    {
                        BladeSpeed = 5;
                        // Falling adds 0.4 per update up to 7. From -6 that takes about 33
                        // updates.
                        Velocity += Acceleration;
                        if (Velocity > MaxGravity)
                            Velocity = MaxGravity;
                    }
                    // Y grows downward, so negative velocity climbs and positive velocity falls.
                    PlayerPosition.Y += Velocity;
                }
                BladeCounter++;
                // BladeSpeed is the number of updates per animation frame. It is 1 while powered,
                // so the frame advances every update, and 5 while falling, so every fifth update.
                if (BladeCounter >= BladeSpeed)
                {
                    BladeCounter = 0;
                    HelicopterIndex++;
                    // Only indexes 0 to Length-2 are cycled while flying. The last image is kept
                    // for the wreck, so with four images the rotor animation is frames 0, 1, 2.
                    if (HelicopterIndex >= (HelicopterImages.Length - 1))
                        HelicopterIndex = 0;
                }
            }
            else
                HelicopterIndex = HelicopterImages.Length - 1;
        }
        /// <summary>
        /// Draws this object.
        /// </summary>
        /// <param name="e">Event arguments for the drawing stage.</param>
        public override void Draw(OpenGameEngine.Base.DrawEventArgs e)
        {
            base.Draw(e);
            // Drawn at Position with the fixed 73 by 36 size, whatever the bitmap's own size.
            e.DrawImage(HelicopterImages[HelicopterIndex], ActualBounds);
        }
    }
}
