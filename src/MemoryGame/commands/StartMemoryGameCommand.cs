/*
 * Command that plays the game-start clip on the settings model's game audio channel, then logs the
 * start.
 */
using MemoryGame.models;
using MemoryGame.signals;
using strange.extensions.command.impl;
using UnityEngine;

namespace MemoryGame.commands
{
    public class StartMemoryGameCommand : Command
    {
        [Inject]
        public ModelMemoryGameSettings Settings { get; set; }

        public override void Execute()
        {
            Settings.GameChannel.clip = Settings.AudioGameStart;
            Settings.GameChannel.Play();

            Debug.Log("Start Game");
        }
    }
}
