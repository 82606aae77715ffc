/*
 * Tests drive the game by calling update_game directly with made-up keyboard states and elapsed
 * times, never Game.Update, so bombs, explosions and the ufo move only when a test calls their own
 * Update. step builds one such frame, and start_play and drop_bomb use it to reach play and to
 * place a bomb with a chosen letter. Each test gets a new game and a fresh score file through
 * OnGame.Run. A key listed in two steps in a row counts as pressed only once, because update_game
 * keeps just the keys that were up in the previous state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using BombarderoLoco;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using Juego = BombarderoLoco.BombarderoLoco;

namespace Tests
{
    public class GameTests
    {
        static void step(Juego game, int ms, params Keys[] keys)
        {
            // The whole ms value goes into ElapsedGameTime, which update_game adds to both the
            // screen timer and the bomb timer.
            game.update_game(new KeyboardState(keys), new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(ms)));
        }

        /// <summary>
        /// "Nuevo", then the 2 s level intro, then play.
        /// </summary>
        static void start_play(Juego game)
        {
            game.new_game();
            // 2001 ms is just over the 2000 ms pause. This frame only switches the screen, so it
            // drops no bomb.
            step(game, 2001);
            Assert.Equal(Estados.EnJuego, game.game_interface.status);
        }

        static Bomb drop_bomb(Juego game, int letra)
        {
            // 2000 ms reaches the level 0 bomb interval of 2000 - 150 * 0, and the timer then
            // starts again from zero. Later levels have shorter intervals, so this always drops
            // exactly one bomb.
            step(game, 2000);
            Bomb bomba = game.Components.OfType<Bomb>().Last();
            // Overwrites the random letter so the test knows which key matches the bomb.
            bomba.M_letra = letra;
            return bomba;
        }

        [Fact]
        public void Starts_on_the_menu_with_the_score_table_loaded_lowest_first()
        {
            OnGame.Run(game =>
            {
                Assert.Equal(Estados.Menu, game.game_interface.status);
                Assert.Equal(800, game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(600, game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.Equal(Enumerable.Range(1, 10), game.game_interface.m_score_bomb);
                // The only component before a game starts is the interface.
                Assert.Single(game.Components);
            });
        }

        [Fact]
        public void Space_returns_from_the_instructions_and_the_score_table_to_the_menu()
        {
            OnGame.Run(game =>
            {
                foreach (Estados screen in new[] { Estados.Instrucciones, Estados.TopScore })
                {
                    game.game_interface.status = screen;
                    // Enter is not a way back, so the screen stays.
                    step(game, 16, Keys.Enter);
                    Assert.Equal(screen, game.game_interface.status);
                    step(game, 16, Keys.Space);
                    Assert.Equal(Estados.Menu, game.game_interface.status);
                }
            });
        }

        [Fact]
        public void A_typed_letter_blows_up_the_lowest_bomb_that_carries_it_once()
        {
            OnGame.Run(game =>
            {
                start_play(game);
                Bomb upper = drop_bomb(game, 4);
                Bomb lower = drop_bomb(game, 4);
                // Nothing moves the bombs between steps, so y 300 makes this one the lowest of the
                // two carrying letter 4.
                lower.m_pos_y = 300;
                Assert.True(game.game_interface.DrawOrder > lower.DrawOrder);

                // F is letter 5, and no bomb carries it.
                step(game, 16, Keys.F);
                Assert.Contains(lower, game.Components);
                step(game, 16, Keys.E);
                // E is still held from the previous step, so it is not a new key and the upper
                // bomb survives.
                step(game, 16, Keys.E);
                Assert.DoesNotContain(lower, game.Components);
                Assert.Contains(upper, game.Components);
                Assert.Equal(1, game.game_interface.Killed_bombs);

                explosion expl = game.Components.OfType<explosion>().Single();
                // 300 - 15 = 285, the offset that centres the explosion on the bomb.
                Assert.Equal((lower.m_pos_x - 15, 285), (expl.m_expl_x, expl.m_expl_y));
                for (int i = 0; i < 16; i++)
                    expl.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(21)));
                // The explosion flagged lista_para_borrar during those updates is removed here,
                // and the ComponentRemoved handler disposes it, which frees its texture.
                step(game, 16);
                Assert.DoesNotContain(expl, game.Components);
                var texture = (Texture2D)typeof(explosion).GetField("m_explosion", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(expl);
                Assert.True(texture.IsDisposed);
            });
        }

        [Fact]
        public void Landed_bombs_leave_flames_and_the_last_life_ends_the_game()
        {
            OnGame.Run(game =>
            {
                GameInterface gi = game.game_interface;
                start_play(game);
                Bomb bomba = drop_bomb(game, 0);
                Assert.Equal(game.Components.OfType<ufo>().Single().m_x + 52, bomba.m_pos_x);
                // The bottom of the bomb is 459 + 70 = 529, one pixel above the ground at 530.
                bomba.m_pos_y = 530 - 70 - 1;
                step(game, 16);
                Assert.Contains(bomba, game.Components);
                // The test relies on this one update bringing the bomb's bottom to 530 or lower.
                bomba.Update(new GameTime());
                step(game, 16);
                Assert.DoesNotContain(bomba, game.Components);
                llamas llama = game.Components.OfType<llamas>().Single();
                // 530 - 60 = 470 puts the 60-high flame on the ground.
                Assert.Equal((bomba.m_pos_x + 5, 470), (llama.m_expl_x, llama.m_expl_y));
                Assert.Equal(1, gi.flames);

                gi.flames = gi.lifes - 1;
                Bomb last = drop_bomb(game, 0);
                Bomb falling = drop_bomb(game, 1);
                // The bottom is 500 + 70 = 570, past the ground, so this landing raises flames to
                // lifes and ends the game. land_bombs returns at once, so the other bomb stays in
                // place, disabled.
                last.m_pos_y = 500;
                step(game, 16);
                Assert.Equal(Estados.Muerto, gi.status);
                Assert.False(falling.Enabled);
                Assert.False(game.Components.OfType<ufo>().Single().Enabled);

                // Killed_bombs is 0, which does not beat the lowest score of 1, so there is no
                // name entry.
                step(game, 2001);
                Assert.Equal(Estados.TopScore, gi.status);
                Assert.Single(game.Components);
            });
        }

        [Fact]
        public void Every_ten_bombs_the_level_goes_up_to_the_last_city_and_bombs_come_faster()
        {
            OnGame.Run(game =>
            {
                GameInterface gi = game.game_interface;
                start_play(game);
                Bomb landing = drop_bomb(game, 0);
                landing.m_pos_y = 500;
                // The step inside this call also lands the bomb placed at 500, which gives the one
                // flame checked below.
                drop_bomb(game, 1);
                gi.Killed_bombs = 9;
                // B blows up the letter 1 bomb and raises the count to 10. That lifts the level
                // and clears the remaining bombs.
                step(game, 16, Keys.B);
                Assert.Equal((1, Estados.Nivel), (gi.current_level, gi.status));
                Assert.Empty(game.Components.OfType<Bomb>());
                Assert.Equal(1, gi.flames);
                Assert.Single(game.Components.OfType<llamas>());

                gi.current_level = gi.city_names.Length - 1;
                step(game, 2001);
                // At the last level, 9, the interval is 2000 - 150 * 9 = 650 ms, so 649 ms is one
                // short.
                step(game, 649);
                Assert.Empty(game.Components.OfType<Bomb>());
                drop_bomb(game, 2);
                // 1 + 9 / 3 = 4.
                Assert.Equal(4, game.Components.OfType<Bomb>().Single().speed);
                gi.Killed_bombs = 19;
                step(game, 16, Keys.C);
                // Math.Min keeps the level at the last index, 9.
                Assert.Equal((9, Estados.Nivel), (gi.current_level, gi.status));
            });
        }

        [Fact]
        public void A_score_that_beats_the_lowest_is_named_and_saved_at_its_rank()
        {
            OnGame.Run(game =>
            {
                GameInterface gi = game.game_interface;
                start_play(game);
                gi.Killed_bombs = 5;
                gi.flames = gi.lifes - 1;
                drop_bomb(game, 0).m_pos_y = 500;
                step(game, 16);
                // 5 beats the lowest stored score of 1, so the game asks for a name.
                step(game, 2001);
                Assert.Equal(Estados.SettingScore, gi.status);

                foreach (Keys k in new[] { Keys.A, Keys.N, Keys.X, Keys.Back, Keys.Space, Keys.A })
                {
                    step(game, 16, k);
                    // The empty step releases each key, so the same key can count again. The
                    // letters give "ANX", Back leaves "AN", Space is ignored, and the last A makes
                    // "ANA".
                    step(game, 16);
                }
                step(game, 16, Keys.Enter);
                Assert.Equal(Estados.TopScore, gi.status);

                gi.load_scores();
                // The new 5 replaces the lowest score, 1, and the table stays ten long, in
                // ascending order.
                Assert.Equal(new[] { 2, 3, 4, 5, 5, 6, 7, 8, 9, 10 }, gi.m_score_bomb);
                Assert.Contains("ANA", gi.m_score_name);
                Assert.Equal(20, File.ReadAllLines(Path.Combine("content", "scores")).Length);
            });
        }

        [Fact]
        public void The_ufo_turns_back_past_the_right_edge()
        {
            OnGame.Run(game =>
            {
                start_play(game);
                ufo nave = game.Components.OfType<ufo>().Single();
                // 656 plus the 144-wide frame is 800, the right edge of the back buffer.
                nave.m_x = 656;
                var tick = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(21));
                nave.Update(tick);
                Assert.Equal(657, nave.m_x);
                nave.Update(tick);
                Assert.Equal(656, nave.m_x);
            });
        }

        [Fact]
        public void Every_cue_the_game_plays_is_in_the_sound_bank_and_stops_by_name()
        {
            OnGame.Run(game =>
            {
                foreach (string cue in new[] { "select", "start-1", "pop", "start-2", "explosion" })
                    Assert.True(Sound.Play(cue).IsPlaying, cue);
                Cue playing = Sound.Play("explosion");
                // Stops the cue by its name, with no reference to the Cue object.
                Sound.Stop("explosion");
                Assert.False(playing.IsPlaying);
            });
        }
    }
}
