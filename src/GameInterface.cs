/*
 * Drives the menu, instructions, level-intro, high-score and name-entry screens and the in-game
 * HUD, choosing what Draw renders from the public status field. check_mouse turns a left-button
 * press on one of the four menu buttons into a new status and returns it. Draw runs its own hover
 * test on the same four 260x78 areas, spaced 100 px apart from (270,150), and plays a select sound
 * when the pointer enters one. Scores live in two parallel ten-entry arrays kept in ascending
 * order by Array.Sort. load_scores fills them from content/scores, and save_scores puts the
 * current name and killed-bomb count into slot 0 before writing the table back.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace BombarderoLoco
{
    public class GameInterface : DrawableGameComponent
    {
        ContentManager m_content;

        Texture2D m_marcador;
        Texture2D m_shuttle;

        Texture2D m_button;
        Texture2D m_instr;
        Texture2D m_fondo;
        Texture2D m_rotulo;
        Texture2D m_logo;
        Texture2D m_rotulo2;
        Texture2D m_rotulo3;
        Texture2D m_level;

        MouseState msMouseState;

        SpriteBatch m_spriteBatch;
        SpriteFont CourierNew;

        int killed_bombs;

        /// <summary>
        /// The HUD shows lifes - flames as the remaining lives, e.g. lifes 5 and flames 2 display
        /// "3".
        /// </summary>
        public int flames;
        public int Killed_bombs
        {
            get { return killed_bombs; }
            set { killed_bombs = value; }
        }

        public int lifes = 5;

        /// <summary>
        /// Selects which screens Draw renders. check_mouse changes it only while it is Menu.
        /// </summary>
        public Estados status;

        /// <summary>
        /// Top-left of the first menu button. The button source is 130x39 drawn at scale 2, which
        /// gives the 260x78 hit boxes used below.
        /// </summary>
        int startx = 270;
        int starty = 150;

        /// <summary>
        /// Scratch position for walking the buttons; callers reset it to startx/starty afterwards
        /// so the next pass starts at the first button again.
        /// </summary>
        int xx;
        int yy;

        /// <summary>
        /// Parallel arrays: index i of the score array pairs with index i of the name array. After
        /// sorting, index 9 holds the best score and index 0 the lowest.
        /// </summary>
        public int[] m_score_bomb = new int[10];
        public string[] m_score_name = new string[10];

        /// <summary>
        /// Shown with a trailing cursor on the SettingScore screen, and written into slot 0 by
        /// save_scores.
        /// </summary>
        public string name_to_save = "";

        /// <summary>
        /// Hover flags, one per button, so the "select" sound plays once each time the pointer
        /// enters a button, not on every frame.
        /// </summary>
        bool b1, b2, b3, b4;

        /// <summary>
        /// Index into city_names on the level screen, so it must stay within 0..9 or Draw throws
        /// IndexOutOfRangeException.
        /// </summary>
        public int current_level = 0;

        public string[] city_names = { "Paris", "Londres", "Madrid", "Roma", "New York", "Moscú", "Sydney", "Tokyo", "Peking", "Valencia" };

        public GameInterface(Game game)
            : base(game)
        {

        }

        protected override void LoadContent()
        {
            // Uses the content manager created in Initialize, which must run first.
            m_marcador = m_content.Load<Texture2D>(@"content\bomb");
            m_shuttle = m_content.Load<Texture2D>(@"content\rocket");
            m_button = m_content.Load<Texture2D>(@"content\button");
            m_instr = m_content.Load<Texture2D>(@"content\instrucciones");
            m_rotulo = m_content.Load<Texture2D>(@"content\rotulo");
            m_rotulo2 = m_content.Load<Texture2D>(@"content\punt_max");
            m_rotulo3 = m_content.Load<Texture2D>(@"content\punt_alta");
            m_fondo = m_content.Load<Texture2D>(@"content\fondo");
            m_logo = m_content.Load<Texture2D>(@"content\logo");
            m_level = m_content.Load<Texture2D>(@"content\level");

            m_spriteBatch = new SpriteBatch(GraphicsDevice);

            CourierNew = m_content.Load<SpriteFont>(@"content\fuente");
        }

        public override void Initialize()
        {
            m_content = new ContentManager(Game.Services);
            // Starts the button walk at the first button for both check_mouse and Draw.
            xx = startx;
            yy = starty;
            base.Initialize();
        }

        public void load_scores()
        {
            // Expects 10 pairs of lines (score, then name); a missing file, short file or
            // non-numeric score line throws out of this method, and the file is closed.
            using FileStream streamtoread = new FileStream(Path.Combine("content", "scores"), FileMode.Open);

            using StreamReader sr = new StreamReader(streamtoread);

            for (int i = 0; i < 10; i++)
            {
                m_score_bomb[i] = int.Parse(sr.ReadLine());
                m_score_name[i] = sr.ReadLine();
            }

            // Sorts scores ascending and moves each name with its score, e.g. 40, 10, 25 become
            // 10, 25, 40. Array.Sort is not stable, so equal scores may swap names.
            Array.Sort(m_score_bomb, m_score_name);
        }

        public void save_scores()
        {
            // Slot 0 holds the lowest score once the table is sorted, so the new entry replaces
            // it. If the new score is lower still, re-sorting leaves it in slot 0.
            m_score_name[0] = name_to_save;
            m_score_bomb[0] = Killed_bombs;
            Array.Sort(m_score_bomb, m_score_name);

            // Any I/O failure is ignored, and the in-memory table keeps the new entry whether or
            // not the file was written.
            try
            {
                FileStream streamtowrite = new FileStream(Path.Combine("content", "scores"), FileMode.Create);
                StreamWriter sw = new StreamWriter(streamtowrite);

                for (int i = 0; i < 10; i++)
                {
                    // Uses the same two-lines-per-entry layout that load_scores reads back.
                    sw.WriteLine(m_score_bomb[i].ToString());
                    sw.WriteLine(m_score_name[i]);
                }

                sw.Close();
                streamtowrite.Close();
            }
            catch { }

        }

        public Estados check_mouse()
        {

            msMouseState = Mouse.GetState();

            // A held button reads as pressed on every call, so the switch happens on the first
            // call that sees it. In any other status the current status is returned unchanged.
            if (status == Estados.Menu && msMouseState.LeftButton == ButtonState.Pressed)
            {
                for (int i = 0; i < 4; i++)
                {
                    // Button i spans y from 150+100i to 228+100i, e.g. a click at y=260 falls in
                    // i=1 (250..328) and opens the instructions. The 22 px gaps between buttons
                    // match nothing.
                    if (msMouseState.X >= xx && msMouseState.X <= xx + 260 && msMouseState.Y >= yy && msMouseState.Y <= yy + 78)
                    {
                        if (i == 0)
                        { status = Estados.Nivel; Sound.Play("start-1"); }
                        else if (i == 1)
                        { status = Estados.Instrucciones; Sound.Play("pop"); }
                        else if (i == 2)
                        { status = Estados.TopScore; Sound.Play("start-2"); }
                        else if (i == 3)
                        { status = Estados.Fin; }
                    }

                    yy += 100;
                }


                // Restores the walk origin so the next check_mouse or Draw pass starts at the
                // first button.
                xx = startx;
                yy = starty;

            }

            return status;
        }

        public override void Update(GameTime gameTime)
        {

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            m_spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            string text;

            int x_base = 300;

            // Reads the mouse on its own for hover highlighting, separately from check_mouse.
            msMouseState = Mouse.GetState();
            Color c = Color.White;

            // The screen tests are independent ifs rather than else-ifs, so the level screen also
            // gets the HUD drawn further down.
            if (status == Estados.Instrucciones)
            {
                m_spriteBatch.Draw(m_fondo, new Vector2(0, 0), Color.White);
                m_spriteBatch.Draw(m_instr, new Vector2(0, 0), Color.White);
            }
            if (status == Estados.SettingScore)
            {
                m_spriteBatch.Draw(m_fondo, new Vector2(0, 0), Color.White);
                m_spriteBatch.Draw(m_rotulo3, new Vector2(90, 10), Color.White);
                // Each text is drawn twice, dark first and then light offset by one pixel, to give
                // a drop shadow. The same pattern repeats throughout Draw.
                m_spriteBatch.DrawString(CourierNew, name_to_save, new Vector2(250, 280), Color.DarkBlue, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, name_to_save, new Vector2(251, 281), Color.Yellow, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                Vector2 size = CourierNew.MeasureString(name_to_save);
                // The cursor sits right after the measured width of the typed name, so it follows
                // the text as it grows.
                m_spriteBatch.DrawString(CourierNew, "_", new Vector2(250 + size.X, 280), Color.DarkOrange, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, "_", new Vector2(251 + size.X, 281), Color.Red, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
              
            }
            if (status == Estados.TopScore)
            {
                m_spriteBatch.Draw(m_fondo, new Vector2(0, 0), Color.White);
                m_spriteBatch.Draw(m_rotulo2, new Vector2(90, 10), Color.White);

                m_spriteBatch.DrawString(CourierNew, "Bombas", new Vector2(x_base - 35, 200), Color.DarkBlue, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, "Bombas", new Vector2(x_base - 34, 201), Color.Yellow, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);

                m_spriteBatch.DrawString(CourierNew, "Piloto", new Vector2(x_base + 135, 200), Color.DarkBlue, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, "Piloto", new Vector2(x_base + 136, 201), Color.Yellow, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);


                // Walking from index 9 down puts the best score at rank 1 on top: i=9 draws rank 1
                // at y=235, and i=0 draws rank 10 at y=550.
                for (int i = 9; i >= 0; i--)
                {
                    m_spriteBatch.DrawString(CourierNew, (10 - i).ToString(), new Vector2(x_base - 100, 200 + (10 - i) * 35), Color.DarkBlue, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                    m_spriteBatch.DrawString(CourierNew, (10 - i).ToString(), new Vector2(x_base + 1 - 100, 201 + (10 - i) * 35), Color.Yellow, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);

                    m_spriteBatch.DrawString(CourierNew, m_score_bomb[i].ToString(), new Vector2(x_base, 200 + (10 - i) * 35), Color.DarkBlue, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                    m_spriteBatch.DrawString(CourierNew, m_score_bomb[i].ToString(), new Vector2(x_base + 1, 201 + (10 - i) * 35), Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);

                    m_spriteBatch.DrawString(CourierNew, m_score_name[i], new Vector2(x_base + 135, 200 + (10 - i) * 35), Color.DarkBlue, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                    m_spriteBatch.DrawString(CourierNew, m_score_name[i], new Vector2(x_base + 135 + 1, 201 + (10 - i) * 35), Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);

                }
                m_spriteBatch.DrawString(CourierNew, "Pulse Espacio", new Vector2(650, 580), Color.DarkBlue, 0, new Vector2(0, 0), 0.6f, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, "Pulse Espacio", new Vector2(650 + 1, 580 + 1), Color.White, 0, new Vector2(0, 0), 0.6f, SpriteEffects.None, 0.5f);

            }

            if (status == Estados.Menu)
            {
                m_spriteBatch.Draw(m_fondo, new Vector2(0, 0), Color.White);
                m_spriteBatch.Draw(m_rotulo, new Vector2(100, 10), Color.White);
                m_spriteBatch.Draw(m_logo, new Vector2(635, 521), new Rectangle(0, 0, 201, 101), Color.White, 0, Vector2.Zero, 0.8f, SpriteEffects.None, 0);



                // A 130x39 source at scale 2 fills 260x78, matching the hit tests and the label
                // centre at xx+130, yy+39.
                m_spriteBatch.Draw(m_button, new Vector2(xx, yy), new Rectangle(0, 0, 130, 39), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                text = "Nuevo";
                // Half the measured size is used as the draw origin, so the label is centred on
                // the button.
                Vector2 center = CourierNew.MeasureString(text) / 2;


                if (msMouseState.X >= xx && msMouseState.X <= xx + 260 && msMouseState.Y >= yy && msMouseState.Y <= yy + 78)
                {
                    // The hover flag makes the sound play once on entry. Setting this flag clears
                    // the others, so moving to another button plays the sound again.
                    if (!b1) { b1 = true; b2 = b3 = b4 = false; Sound.Play("select"); }
                    c = Color.Yellow;
                }
                else
                    b1 = false;

                m_spriteBatch.DrawString(CourierNew, text, new Vector2(xx + 130, yy + 39), Color.DarkBlue, 0, center, 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(xx + 131, yy + 40), c, 0, center, 1, SpriteEffects.None, 0.5f);


                // Moves down by the same 100 px spacing that check_mouse uses, so the highlight
                // and the click hit the same rectangles.
                yy += 100;
                c = Color.White;

                m_spriteBatch.Draw(m_button, new Vector2(xx, yy), new Rectangle(0, 0, 130, 39), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                text = "Cómo Jugar";
                center = CourierNew.MeasureString(text) / 2;

                if (msMouseState.X >= xx && msMouseState.X <= xx + 260 && msMouseState.Y >= yy && msMouseState.Y <= yy + 78)
                {
                    if (!b2) { b2 = true; b1 = b3 = b4 = false; Sound.Play("select"); }
                    c = Color.Yellow;
                }
                else
                    b2 = false;

                m_spriteBatch.DrawString(CourierNew, text, new Vector2(xx + 130, yy + 39), Color.DarkBlue, 0, center, 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(xx + 131, yy + 40), c, 0, center, 1, SpriteEffects.None, 0.5f);
                yy += 100;
                c = Color.White;

                m_spriteBatch.Draw(m_button, new Vector2(xx, yy), new Rectangle(0, 0, 130, 39), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                text = "Top Scores";
                if (msMouseState.X >= xx && msMouseState.X <= xx + 260 && msMouseState.Y >= yy && msMouseState.Y <= yy + 78)
                {
                    if (!b3) { b3 = true; b2 = b1 = b4 = false; Sound.Play("select"); }
                    c = Color.Yellow;
                }
                else
                    b3 = false;
                center = CourierNew.MeasureString(text) / 2;
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(xx + 130, yy + 39), Color.DarkBlue, 0, center, 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(xx + 131, yy + 40), c, 0, center, 1, SpriteEffects.None, 0.5f);
                yy += 100;
                c = Color.White;

                m_spriteBatch.Draw(m_button, new Vector2(xx, yy), new Rectangle(0, 0, 130, 39), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0);
                text = "Salir";
                center = CourierNew.MeasureString(text) / 2;

                if (msMouseState.X >= xx && msMouseState.X <= xx + 260 && msMouseState.Y >= yy && msMouseState.Y <= yy + 78)
                {
                    if (!b4) { b4 = true; b2 = b3 = b1 = false; Sound.Play("select"); }
                    c = Color.Yellow;
                }
                else
                    b4 = false;
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(xx + 130, yy + 39), Color.DarkBlue, 0, center, 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(xx + 131, yy + 40), c, 0, center, 1, SpriteEffects.None, 0.5f);

                // Draw and check_mouse both move xx/yy, so each puts them back here. Without this
                // the next pass would start below the first button.
                xx = startx;
                yy = starty;
            }

            if (status == Estados.Nivel)
            {
                m_spriteBatch.Draw(m_level, new Vector2(187, 107), Color.White);
                // current_level is zero-based, so level 0 is shown as "Nivel 1".
                text = "Nivel " + (current_level + 1).ToString();
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(320, 255), Color.DarkBlue, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(320 + 1, 255 + 1), Color.Yellow, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                text = city_names[current_level];
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(340, 305), Color.DarkBlue, 0, new Vector2(0, 0), 1.5f, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(340 + 1, 305 + 1), Color.Yellow, 0, new Vector2(0, 0), 1.5f, SpriteEffects.None, 0.5f);

            }

            // The HUD appears during play, after death and over the level intro.
            if (status == Estados.EnJuego || status == Estados.Muerto || status == Estados.Nivel)
            {
                m_spriteBatch.Draw(m_marcador, new Vector2(10, 530), new Rectangle(0, 0, 100, 175), Color.White, 0, Vector2.Zero, 0.4f, SpriteEffects.None, 0);
                m_spriteBatch.Draw(m_shuttle, new Vector2(750, 540), new Rectangle(0, 0, 32, 61), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);

                m_spriteBatch.DrawString(CourierNew, killed_bombs.ToString(), new Vector2(54, 559), Color.Blue, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, killed_bombs.ToString(), new Vector2(54 + 1, 559 + 1), Color.White, 0, new Vector2(0, 0), 1, SpriteEffects.None, 0.5f);

                text = (lifes - flames).ToString();
                // Centring on the measured size keeps one- and two-digit counts centred on
                // (729,570).
                Vector2 center = CourierNew.MeasureString(text) / 2;

                m_spriteBatch.DrawString(CourierNew, text, new Vector2(729, 570), Color.Blue, 0, center, 1, SpriteEffects.None, 0.5f);
                m_spriteBatch.DrawString(CourierNew, text, new Vector2(729 + 1, 570 + 1), Color.White, 0, center, 1, SpriteEffects.None, 0.5f);
            }
            m_spriteBatch.End();


        }
    }
}
