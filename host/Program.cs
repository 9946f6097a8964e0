/*
 * The start: does the engine player's part and no more. It registers the scenes the game names and
 * runs the player loop on commands typed on standard input (see README).
 */
using System;
using UnityEngine;

namespace XPool.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameScenes.Register();
            Time.fixedDeltaTime = 0.01f; // the project's Fixed Timestep setting
            EngineHost.Boot();
            EngineHost.Run(Console.In, Console.Out);
            return 0;
        }
    }
}
