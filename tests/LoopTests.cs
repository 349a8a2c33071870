/*
 * Drives loop playback and beat-based intensity through simulated frames. Each fact resets the
 * engine, loads loop resources, and advances time with Engine.RunFor. It then compares the loop
 * ids reported by LoopManager's play and stop events, and the AudioSources under AudioManager,
 * with what the conductor's timing predicts.
 */
using System.Collections.Generic;
using System.Linq;
using AssetSystem;
using AudioSystem;
using ConductorSystem;
using ConfigSystem;
using LoopSystem;
using LoopSystem.Tests;
using ResourceSystem;
using ThrumSystem;
using UnityEngine;
using Xunit;

namespace Games.Tests {
  public class LoopTests {
    /// <summary>
    /// Listen replaces both lists and subscribes to the current LoopManager, so it must run after
    /// each Engine.Reset and before any loop starts.
    /// </summary>
    static List<string> played, stopped;

    static void Listen () {
      played = new List<string>(); stopped = new List<string>();
      LoopManager.instance.OnPlayingLoop += p => played.Add(p.loop.id);
      LoopManager.instance.OnStoppingLoop += p => stopped.Add(p.loop.id);
    }

    static AudioSource[] Sources () => AudioManager.instance.GetComponentsInChildren<AudioSource>();

    [Fact] // 15 Loops: LoopSystemTests loads loop.1..3 and plays them through LoopManager in step with the conductor's beat, also after a latency change; StopAll
    public void LoopSystemTestsPlay () {
      Engine.Reset();
      Listen();
      var test = new GameObject("Tests").AddComponent<LoopSystemTests>();
      Engine.RunFor(2f);
      Assert.Equal(new[] { "loop.1", "loop.2", "loop.3" }, played);
      var players = Object.FindObjectsOfType<LoopPlayer>();
      Assert.Equal(3, players.Length);
      foreach (var player in players) {
        // Each LoopPlayer is matched to exactly one AudioSource named after its loop id; Single
        // fails if there is none or more than one.
        var source = Sources().Single(s => s.name == player.loop.id);
        Assert.True(player.isPlaying && source.isPlaying && source.loop);
        // Pitch is 1.5 divided by the loop's tempo, so a loop with tempo 1.5 plays at pitch 1.
        Assert.Equal(1.5f / player.loop.tempo, source.pitch);
        Assert.Equal(player.currentTime, source.time, 0.05f);
      }
      // Changing the latency must realign each source's time to its player's currentTime, which is
      // checked to a tighter 0.02.
      Conductor.instance.audioLatency = 0.2f;
      Assert.All(players, p => Assert.Equal(p.currentTime, Sources().Single(s => s.name == p.loop.id).time, 0.02f));
      test.StopAll();
      // StopAll reports stops in the same order the loops started.
      Assert.Equal(played, stopped);
      Assert.Empty(Sources());
      Assert.All(players, p => Assert.Null(p.loop));
    }

    [Fact] // 15 Loops: currentBeat wraps (beat 2, offset 5, 8 beats → 5); PlayNow reuses; PlayAtBoundary/StopAtBoundary wait for the loop boundary
    public void LoopBoundaries () {
      Engine.Reset();
      AssetManager.instance.AddSource(new ResourcesAssetSource());
      var loops = new List<LoopResource>();
      ResourceManager.instance.LoadAll<LoopResource>(new[] { "loop.1", "loop.2" }).Then(l => loops.AddRange(l));
      Assert.IsType<LoopData>(loops[0].Serialize());
      Listen();
      var manager = LoopManager.instance;
      Conductor.instance.Play();
      Engine.RunFor(1f);
      // Beat offset 5 puts the source 2.5 seconds into the clip. The second PlayNow of the same
      // loop leaves a single source, so the player is reused rather than doubled.
      manager.PlayNow(loops[0], 5);
      manager.PlayNow(loops[0]);
      var first = Object.FindObjectOfType<LoopPlayer>();
      Assert.Equal(5, first.currentBeat, 3);
      Assert.Equal(2.5f, Sources().Single().time, 3);
      // Stopping an id that is not playing adds nothing to the stopped list.
      manager.StopNow("none");

      // loop.2 is held back: it has not started 0.9 seconds later, but has started by 1.1 seconds.
      manager.PlayAtBoundary(loops[1]);
      Engine.RunFor(0.9f);
      Assert.Equal(new[] { "loop.1" }, played);
      Engine.RunFor(0.2f);
      Assert.Equal(new[] { "loop.1", "loop.2" }, played);
      manager.StopAtBoundary("loop.1");
      // loop.1 keeps playing through the next 1.8 seconds and is stopped within the 0.2 seconds
      // after that.
      Engine.RunFor(1.8f);
      Assert.True(first.isPlaying);
      Assert.Empty(stopped);
      Engine.RunFor(0.2f);
      Assert.Equal(new[] { "loop.1" }, stopped);
      Assert.Single(Sources());

      manager.StopNow("loop.2");
      manager.PlayAtBoundary(loops[0]);
      manager.StopAtBoundary("loop.1");
      // The StopAtBoundary for loop.1 cancels its queued start, so no third play happens. The only
      // new stop is loop.2's from StopNow.
      Engine.RunFor(4.5f);
      Assert.Equal(2, played.Count);
      Assert.Equal(new[] { "loop.1", "loop.2" }, stopped);
    }

    [Fact] // 25 Thrum: Intensity from the conductor's beat with config's rate and steepness; wraps per beat, offsets below zero too
    public void Thrum () {
      Host.Start();
      var overrides = new ConfigData();
      overrides.floats["thrum.dropoffRate"] = 10;
      overrides.floats["thrum.dropoffSteepness"] = 2;
      ConfigManager.instance.AddOverrides(overrides);
      var thrum = ThrumManager.instance;
      Conductor.instance.Play();
      Engine.RunFor(0.75f);
      // 0.75 seconds after Play, with rate 10 and steepness 2, the expected value is 2^-5.
      // Intensity(3.0, 0) on a whole beat is 1, and Intensity(0, 0.75) gives 2^-2.5.
      Assert.Equal(Mathf.Pow(2, -5), thrum.Intensity(), 4);
      Assert.Equal((1f, Mathf.Pow(2, -2.5f)), (thrum.Intensity(3.0, 0), thrum.Intensity(0, 0.75)));
    }
  }
}
