/*
 * Draws one falling bomb taken from a grid of 100x175 cells in the bombs texture, with 14 cells
 * per row. Setting M_letra recomputes which cell is used. Each Update moves the bomb down by speed
 * pixels, and Draw renders the chosen cell at m_pos_x, m_pos_y at 0.4 scale.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace BombarderoLoco
{
    public class Bomb : DrawableGameComponent
    {
        const int m_letra_por_fila=14;
        
        ContentManager m_content;
        Texture2D m_bomba;
        SpriteBatch m_spriteBatch;
        int m_letra;
        public int M_letra {
            get { return m_letra; }
            set { m_letra = value; calculate_text_pos(); }
          }
        int m_text_bomb_x;
        int m_text_bomb_y;
        public int m_pos_x = 100;
        public int m_pos_y;
        public int speed = 1;
        Game actual;

        public Bomb(Game game)
            : base(game)
        {
            actual = game;
        }

        public override void Initialize()
        {

            m_content = new ContentManager(Game.Services);
            base.Initialize();
        }

        protected override void LoadContent()
        {
            m_bomba = m_content.Load<Texture2D>("content\\bombs");
            m_spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
            m_content.Unload();
            m_spriteBatch.Dispose();
        }

        private void calculate_text_pos()
        {
            // Integer division gives the row and the remainder gives the column, so M_letra 20
            // selects row 1 (y 175) and column 6 (x 600).
            m_text_bomb_y = m_letra / m_letra_por_fila * 175;
            m_text_bomb_x = m_letra % m_letra_por_fila * 100;
        }

        public override void Update(GameTime gameTime)
        {
            // The bomb moves a fixed amount per Update call, not per elapsed time, so its fall
            // speed follows the update rate.
            m_pos_y += speed;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // At scale 0.4 the 100x175 cell is drawn 40x70 pixels on screen.
            m_spriteBatch.Draw(m_bomba, new Vector2(m_pos_x, m_pos_y), new Rectangle(m_text_bomb_x, m_text_bomb_y, 100, 175), Color.White, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0.2f);
            m_spriteBatch.End();
            base.Draw(gameTime);
        }

    }
}
