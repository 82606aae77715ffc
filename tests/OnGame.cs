using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Juego = BombarderoLoco.BombarderoLoco;

namespace Tests
{
    /// <summary>
    /// MonoGame keeps its window and GL context on the thread that first used them, so every test
    /// runs its game on this one thread: a new game, started by one frame, in a working folder of
    /// its own that holds a fresh copy of content/scores. Disposing a game shuts OpenAL down for
    /// the rest of the process, so each game is kept until the run ends.
    /// </summary>
    static class OnGame
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static readonly List<Juego> games = new List<Juego>();

        static OnGame()
        {
            new Thread(() => { foreach (Action a in work.GetConsumingEnumerable()) a(); }) { IsBackground = true }.Start();
        }

        public static void Run(Action<Juego> test)
        {
            ExceptionDispatchInfo error = null;
            var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try
                {
                    string dir = Directory.CreateTempSubdirectory().FullName;
                    Directory.CreateDirectory(Path.Combine(dir, "content"));
                    File.Copy(Path.Combine(AppContext.BaseDirectory, "content", "scores"), Path.Combine(dir, "content", "scores"));
                    Directory.SetCurrentDirectory(dir);
                    var game = new Juego();
                    games.Add(game);
                    game.RunOneFrame();
                    test(game);
                }
                catch (Exception e)
                {
                    error = ExceptionDispatchInfo.Capture(e);
                }
                done.Set();
            });
            done.Wait();
            error?.Throw();
        }
    }
}
