/*
 * Keeps at most one pooled LoopPlayer per loop id and sends play and stop requests to it, creating
 * the player on the first play. Players report back through PlayerPlaying, PlayerStopped and
 * PlayerTerminated. The first two re-raise the matching events. Termination drops the id from the
 * dictionary and returns the player to the pool, so a later play for the same id spawns a fresh
 * player.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LoopSystem
{
    public class LoopManager : Singleton<LoopManager>
    {
        public delegate void PlayingLoop(LoopPlayer player);
        public delegate void StoppingLoop(LoopPlayer player);

        public event PlayingLoop OnPlayingLoop;
        public event StoppingLoop OnStoppingLoop;

        /// <summary>
        /// Keyed by LoopResource.id. An entry lives from the first play until its player calls
        /// PlayerTerminated.
        /// </summary>
        protected Dictionary<string, LoopPlayer> _players = new Dictionary<string, LoopPlayer>();

        /// <summary>
        /// beatOffset is only used when a new player has to be created; an already registered
        /// player keeps the offset it was first given.
        /// </summary>
        public void PlayNow(LoopResource loop, double beatOffset = 0)
        {
            var player = GetOrCreatePlayer(loop, beatOffset);
            player.PlayNow();
        }

        public void PlayAtBoundary(LoopResource loop, double beatOffset = 0)
        {
            var player = GetOrCreatePlayer(loop, beatOffset);
            player.PlayAtBoundary();
        }

        public void StopNow(string loopId)
        {
            // quietly ignore duplicate or out-of-order stop calls
            if (!_players.ContainsKey(loopId))
                return;

            var player = _players[loopId];
            player.StopNow();
        }

        public void StopAtBoundary(string loopId)
        {
            // quietly ignore duplicate or out-of-order stop calls
            if (!_players.ContainsKey(loopId))
                return;

            var player = _players[loopId];
            player.StopAtBoundary();
        }

        public void PlayerPlaying(LoopPlayer player)
        {
            OnPlayingLoop?.Invoke(player);
        }

        public void PlayerStopped(LoopPlayer player)
        {
            OnStoppingLoop?.Invoke(player);
        }

        public void PlayerTerminated(LoopPlayer player)
        {
            // Removing the id before reclaiming means the next play for this loop creates a new
            // player instead of finding the reclaimed one.
            _players.Remove(player.loop.id);
            PoolManager.instance.Reclaim(player);
        }

        protected LoopPlayer GetOrCreatePlayer(LoopResource loop, double beatOffset)
        {
            if (_players.ContainsKey(loop.id))
                return _players[loop.id];

            return CreatePlayer(loop, beatOffset);
        }

        protected LoopPlayer CreatePlayer(LoopResource loop, double beatOffset)
        {
            // Spawned from the pool under the manager's own GameObject. GetOrCreatePlayer checks
            // the key first, so the Add below does not meet a duplicate id.
            var player = PoolManager.instance.SpawnAndAttach<LoopPlayer>("Loops/Player", gameObject, true);
            player.loop = loop;
            player.beatOffset = beatOffset;

            _players.Add(loop.id, player);

            return player;
        }
    }
}
