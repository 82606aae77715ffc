/*
 * Animates a flame from a strip of 33 frames, each 30x60 pixels, laid side by side in the llamas
 * texture. Update adds up elapsed milliseconds, and once more than 20 have gathered it steps to
 * the next frame, wrapping after the last one. It then sets the source x from the current frame.
 * Draw renders that frame unscaled at m_expl_x, m_expl_y.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace BombarderoLoco
{
    public class llamas : DrawableGameComponent
    {
        const int num_frames =33;
        const int framesizex = 30;
        const int framesizey = 60;
        ContentManager m_content;
        Texture2D m_llamas;
        SpriteBatch m_spriteBatch;
        int current_frame;
        int m_text_expl_x = 0;
        int m_text_expl_y;
        int tiempo_flow = 0;
        public int m_expl_x;
        public int m_expl_y;
        public bool lista_para_borrar = false;

        public llamas(Game game)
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
            m_llamas = m_content.Load<Texture2D>("content\\llamas");
            m_spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
            m_content.Unload();
            m_spriteBatch.Dispose();
        }

        private void calculate_text_pos()
        {
            // Frame 5 starts at x 150, and the y offset stays 0, so every frame comes from the top
            // row of the strip.
            m_text_expl_x = current_frame * framesizex;
        }

        public override void Update(GameTime gameTime)
        {
            // The counter resets to 0 on each frame step, so milliseconds beyond 20 are dropped;
            // at about 16 ms per update, each frame lasts two updates.
            tiempo_flow += gameTime.ElapsedGameTime.Milliseconds;
            if (tiempo_flow > 20)
            {
                // The frame counts up to the last index, 32, then wraps to 0, which waits its
                // 20 ms like every other frame.
                if (current_frame == num_frames - 1)
                {
                    current_frame = 0;
                    tiempo_flow = 0;
                }
                else if (current_frame < num_frames - 1)
                {
                    current_frame++;
                    tiempo_flow = 0;
                }
            }
            calculate_text_pos();
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The frame is drawn at scale 1.0 and layer depth 0.0, so it appears at its full 30x60
            // size.
            m_spriteBatch.Draw(m_llamas, new Vector2(m_expl_x, m_expl_y), new Rectangle(m_text_expl_x, m_text_expl_y, framesizex, framesizey), Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0f);
            m_spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
