/*
 * Plays a one-shot explosion animation from a texture laid out as a horizontal strip of 15 frames,
 * each 71x100 pixels, drawn at the public m_expl_x/m_expl_y position. Update adds up elapsed time
 * and moves to the next frame. calculate_text_pos turns the frame index into the x offset of the
 * source rectangle that Draw cuts from the strip. When the last frame is reached,
 * lista_para_borrar is set and the component keeps drawing that final frame.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace BombarderoLoco
{
    public class explosion : DrawableGameComponent
    {
        const int num_frames = 15;
        const int framesizex = 71;
        const int framesizey = 100;

        ContentManager m_content;
        Texture2D m_explosion;

        SpriteBatch m_spriteBatch;

        int current_frame;

        int m_text_expl_x;
        int m_text_expl_y;

        public int m_expl_x;
        public int m_expl_y;

        //time tick
        private int tiempo_flow = 0;

        public bool lista_para_borrar;

        public explosion(Game game)
            : base(game)
        {
        }

        public override void Initialize()
        {
            m_content = new ContentManager(Game.Services);
            // base.Initialize calls LoadContent, so m_content has to be created before this call
            // or the texture load would fail on a null manager.
            base.Initialize();
        }
        protected override void LoadContent()
        {
            m_explosion = m_content.Load<Texture2D>(@"content\explosion");
            m_spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
            m_content.Unload();
            m_spriteBatch.Dispose();
        }

        private void calculate_text_pos()
        {
            // The frame index times the frame width gives the strip offset, e.g. frame 3 starts at
            // x = 213. The y offset stays 0 because m_text_expl_y is never assigned.
            m_text_expl_x = current_frame * framesizex;
        }

        public override void Update(GameTime gameTime)
        {

            // Frames advance about every 20 ms, so the full run of 15 frames takes roughly 300 ms
            // at minimum.
            tiempo_flow += gameTime.ElapsedGameTime.Milliseconds;

            if (tiempo_flow > 20)
            {
                // Once current_frame reaches the last frame it stays there and the flag is set on
                // every later tick; it is never cleared here.
                if (current_frame == num_frames - 1)
                {
                    lista_para_borrar = true;
                }
                else if (current_frame < num_frames - 1)
                {
                    current_frame++;
                    // The timer is reset only when a frame advances. On the last frame tiempo_flow
                    // keeps growing, so the test above passes on every tick.
                    tiempo_flow = 0;
                }
            }

            calculate_text_pos();

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {

            // Each explosion opens its own SpriteBatch pass, so it is drawn separately from other
            // components' batches.
            m_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            m_spriteBatch.Draw(m_explosion,
               new Vector2(m_expl_x, m_expl_y),
               new Rectangle(m_text_expl_x, m_text_expl_y, framesizex, framesizey),
               Color.White);

            m_spriteBatch.End();
            base.Draw(gameTime);
        }





    }
}
