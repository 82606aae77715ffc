/*
 * Animates a ship that sweeps left and right, using 24 frames of 144x52 pixels stacked vertically
 * in the ufo texture. Each time more than 20 milliseconds have gathered, Update moves m_x by speed
 * in the current direction and reverses direction once m_x leaves 0..656. It also advances the
 * frame, wrapping after the last one. Draw renders the current frame unscaled at m_x, m_y.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace BombarderoLoco
{
    public class ufo : DrawableGameComponent
    {
        const int num_frames = 24;
        const int framesizex = 144;
        const int framesizey = 52;
        ContentManager m_content;
        Texture2D m_nave;
        SpriteBatch m_spriteBatch;
        int current_frame;
        int m_text_x = 0;
        int m_text_y;
        int tiempo_flow = 0;
        Random ra = new Random();
        int dir = 1;
        public int m_x = 328;
        public int m_y;
        public int speed = 1;

        public ufo(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            m_content = new ContentManager(Game.Services);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            m_nave = m_content.Load<Texture2D>("content\\ufo");
            m_spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
            m_content.Unload();
            m_spriteBatch.Dispose();
        }

        public override void Update(GameTime gameTime)
        {
            tiempo_flow += gameTime.ElapsedGameTime.Milliseconds;
            if (tiempo_flow > 20)
            {
                m_x += speed * dir;
                // The check runs after the move, so the ship goes one step past a bound before
                // turning: at speed 1 it reaches 657 and then comes back. Adding the 144-pixel
                // width to 656 puts its right edge at 800.
                if (m_x > 656 || m_x < 0)
                {
                    dir *= -1;
                }
                if (current_frame < num_frames - 1)
                {
                    current_frame++;
                }
                else
                {
                    current_frame = 0;
                }
                tiempo_flow = 0;
            }
            calculate_text_pos();
            base.Update(gameTime);
        }

        private void calculate_text_pos()
        {
            // Because frames are stacked vertically, frame 3 starts at y 156 and x stays 0.
            m_text_y = current_frame * framesizey;
        }

        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            m_spriteBatch.Draw(m_nave, new Vector2(m_x, m_y), new Rectangle(m_text_x, m_text_y, framesizex, framesizey), Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0f);
            m_spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
