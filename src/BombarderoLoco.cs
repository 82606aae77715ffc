using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BombarderoLoco
{
    /// <summary>
    /// The game: GameInterface draws the screens and counters on top, and while a game runs this
    /// class joins the ufo, the bombs, the explosions and the flames to it.
    /// </summary>
    public class BombarderoLoco : Game
    {
        /// <summary>
        /// The level intro and the game-over screen each last this long, in ms.
        /// </summary>
        const int pausa = 2000;

        /// <summary>
        /// Bombs land on the top of the counters' strip.
        /// </summary>
        const int suelo = 530;

        GraphicsDeviceManager graphics;
        public GameInterface game_interface;
        ufo nave;
        Random random = new Random();
        KeyboardState teclas_antes;
        int tiempo_estado;
        int tiempo_bomba;

        public BombarderoLoco()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            IsMouseVisible = true;

            game_interface = new GameInterface(this);
            game_interface.DrawOrder = int.MaxValue;
            Components.Add(game_interface);
            // The ufo, the bombs, the explosions and the flames release their content once removed.
            Components.ComponentRemoved += (sender, args) => ((IDisposable)args.GameComponent).Dispose();
        }

        protected override void Initialize()
        {
            Sound.Initialize();
            game_interface.load_scores();
            base.Initialize();
        }

        protected override void Update(GameTime gameTime)
        {
            Sound.Update();
            update_game(Keyboard.GetState(), gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            base.Draw(gameTime);
        }

        protected override void OnExiting(object sender, ExitingEventArgs args)
        {
            Sound.Shutdown();
            base.OnExiting(sender, args);
        }

        /// <summary>
        /// Acts on the keyboard state that Update read once, and moves between the screens.
        /// </summary>
        public void update_game(KeyboardState teclas, GameTime gameTime)
        {
            Keys[] nuevas = teclas.GetPressedKeys().Where(k => teclas_antes.IsKeyUp(k)).ToArray();
            teclas_antes = teclas;
            tiempo_estado += (int)gameTime.ElapsedGameTime.TotalMilliseconds;

            switch (game_interface.status)
            {
                case Estados.Menu:
                    if (game_interface.check_mouse() == Estados.Fin)
                        Exit();
                    else if (game_interface.status == Estados.Nivel)
                        new_game();
                    break;
                case Estados.Instrucciones:
                case Estados.TopScore:
                    if (nuevas.Contains(Keys.Space))
                        game_interface.status = Estados.Menu;
                    break;
                case Estados.Nivel:
                    if (tiempo_estado > pausa)
                        set_status(Estados.EnJuego);
                    break;
                case Estados.EnJuego:
                    foreach (Keys k in nuevas.Where(k => k >= Keys.A && k <= Keys.Z))
                        blow_up(k - Keys.A);
                    // A level won by those letters starts with its intro, not with a new bomb.
                    if (game_interface.status == Estados.EnJuego)
                    {
                        drop_bomb(gameTime);
                        land_bombs();
                    }
                    break;
                case Estados.Muerto:
                    if (tiempo_estado > pausa)
                    {
                        clear_game();
                        set_status(game_interface.Killed_bombs > game_interface.m_score_bomb[0] ? Estados.SettingScore : Estados.TopScore);
                    }
                    break;
                case Estados.SettingScore:
                    foreach (Keys k in nuevas)
                    {
                        if (k >= Keys.A && k <= Keys.Z)
                            game_interface.name_to_save += k.ToString();
                        else if (k == Keys.Back && game_interface.name_to_save.Length > 0)
                            game_interface.name_to_save = game_interface.name_to_save.Substring(0, game_interface.name_to_save.Length - 1);
                        else if (k == Keys.Enter)
                        {
                            game_interface.save_scores();
                            set_status(Estados.TopScore);
                            break;
                        }
                    }
                    break;
            }

            foreach (explosion e in Components.OfType<explosion>().Where(e => e.lista_para_borrar).ToList())
                Components.Remove(e);
        }

        /// <summary>
        /// The ufo and the bombs move only in play; they stand still on the level intro and once
        /// the game is lost.
        /// </summary>
        void set_status(Estados status)
        {
            game_interface.status = status;
            tiempo_estado = 0;
            foreach (GameComponent c in Components.Where(c => c is ufo || c is Bomb))
                c.Enabled = status == Estados.EnJuego;
        }

        /// <summary>
        /// What "Nuevo" starts: the counters from zero and the level intro of the first city.
        /// </summary>
        public void new_game()
        {
            clear_game();
            game_interface.Killed_bombs = 0;
            game_interface.flames = 0;
            game_interface.current_level = 0;
            game_interface.name_to_save = "";
            nave = new ufo(this);
            Components.Add(nave);
            tiempo_bomba = 0;
            set_status(Estados.Nivel);
        }

        /// <summary>
        /// Removes the ufo, the bombs, the explosions and the flames of the game.
        /// </summary>
        void clear_game()
        {
            foreach (IGameComponent c in Components.Where(c => c is ufo || c is Bomb || c is explosion || c is llamas).ToList())
                Components.Remove(c);
        }

        /// <summary>
        /// A bomb every 2000 ms less 150 ms a level, dropped from the middle of the ufo's 144x52
        /// frame; the bomb is drawn 40x70.
        /// </summary>
        void drop_bomb(GameTime gameTime)
        {
            tiempo_bomba += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
            if (tiempo_bomba < 2000 - 150 * game_interface.current_level)
                return;
            tiempo_bomba = 0;

            Bomb bomba = new Bomb(this);
            bomba.m_pos_x = nave.m_x + (144 - 40) / 2;
            bomba.m_pos_y = nave.m_y + 52;
            bomba.M_letra = random.Next(26);
            bomba.speed = 1 + game_interface.current_level / 3;
            Components.Add(bomba);
        }

        /// <summary>
        /// Blows up the lowest falling bomb that carries the letter; every 10 bombs the level goes
        /// up and its intro shows again.
        /// </summary>
        void blow_up(int letra)
        {
            Bomb bomba = Components.OfType<Bomb>().Where(b => b.M_letra == letra).OrderByDescending(b => b.m_pos_y).FirstOrDefault();
            if (bomba == null)
                return;

            Components.Remove(bomba);
            // Centres the 71x100 explosion frame on the 40x70 bomb.
            explosion expl = new explosion(this);
            expl.m_expl_x = bomba.m_pos_x - 15;
            expl.m_expl_y = bomba.m_pos_y - 15;
            Components.Add(expl);
            Sound.Play("explosion");

            game_interface.Killed_bombs++;
            if (game_interface.Killed_bombs % 10 == 0)
            {
                game_interface.current_level = Math.Min(game_interface.current_level + 1, game_interface.city_names.Length - 1);
                foreach (Bomb b in Components.OfType<Bomb>().ToList())
                    Components.Remove(b);
                tiempo_bomba = 0;
                set_status(Estados.Nivel);
            }
        }

        /// <summary>
        /// A bomb that reaches the ground leaves a 30x60 flame there and costs a life.
        /// </summary>
        void land_bombs()
        {
            foreach (Bomb bomba in Components.OfType<Bomb>().Where(b => b.m_pos_y + 70 >= suelo).ToList())
            {
                Components.Remove(bomba);
                llamas llama = new llamas(this);
                llama.m_expl_x = bomba.m_pos_x + 5;
                llama.m_expl_y = suelo - 60;
                Components.Add(llama);

                game_interface.flames++;
                if (game_interface.lifes - game_interface.flames <= 0)
                {
                    set_status(Estados.Muerto);
                    return;
                }
            }
        }
    }
}
