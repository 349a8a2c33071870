/*
 * Plays one loop in step with the Conductor. Its start position and pitch are derived from the
 * conductor's current beat and tempo, so a loop started late still lines up with the beat. Start
 * and stop requests either act at once or are queued. Update polls CheckQueue every frame and runs
 * the queued PlayNow or StopNow once the conductor passes the boundary worked out from the queued
 * beat. Stopping ends in Terminate, which hands the player back to LoopManager for removal and
 * pooling, and OnReclaim clears its state for reuse.
 */
using AdvancedInspector;
using AudioSystem;
using ConductorSystem;
using UnityEngine;

namespace LoopSystem
{
    public class LoopPlayer : PooledBehavior
    {
        public enum QueueState
        {
            NotQueued, Play, Stop
        }

        [Inspect]
        public LoopResource loop { get; set; }

        [Inspect]
        public AudioPlayer audioPlayer { get; protected set; }

        [Inspect]
        public double beatOffset { get; set; }

        [Inspect]
        protected QueueState _queueState;
        [Inspect]
        protected double _queuedBeat;

        [Inspect]
        public bool isPlaying
        {
            get { return audioPlayer != null; }
        }

        [Inspect]
        public float currentPitch
        {
            // Ratio of the conductor's tempo to the loop's own tempo; for example 2.4 over 2 gives
            // pitch 1.2, so the clip plays faster to match.
            get { return Conductor.instance.tempo / loop.tempo; }
        }

        [Inspect]
        public double currentBeat
        {
            get
            {
                // offset the conductor's playback time and wrap it to the loop duration
                var conductorBeat = Conductor.instance.audioBeat - beatOffset;
                // Example: audioBeat 37, beatOffset 1 and a 16-beat loop give 36, which wraps to
                // beat 4.
                return MathE.AbsMod(conductorBeat, loop.duration);
            }
        }

        [Inspect]
        public float currentTime
        {
            get
            {
                var playPosition = currentBeat / loop.duration;
                // Fraction of the loop times its length in seconds. A 16-beat loop at tempo 2
                // lasts 8 seconds, so beat 4 maps to 0.25 × 8 = 2 seconds.
                return (float)(playPosition * durationInSeconds);
            }
        }

        [Inspect]
        public float durationInSeconds
        {
            get { return loop.duration / loop.tempo; }
        }

        public void PlayNow()
        {
            if (!isPlaying)
            {
                var time = currentTime;
                var pitch = currentPitch;
                
                audioPlayer = AudioManager.instance.Play
                (
                    loop,
                    time,
                    pitch,
                    true
                );

                LoopManager.instance.PlayerPlaying(this);
            }

            // Also runs when the loop is already playing: it re-enables audio looping and clears
            // any queued stop.
            KeepPlaying();
        }

        public void PlayAtBoundary()
        {
            if (isPlaying)
            {
                KeepPlaying();
                return;
            }

            // A repeated queued play keeps the first queued beat, so calling again does not push
            // the start back.
            if (_queueState == QueueState.Play)
            {
                return;
            }

            _queueState = QueueState.Play;
            _queuedBeat = Conductor.instance.audioBeat;
        }

        public void StopNow()
        {
            if (isPlaying)
            {
                audioPlayer.Stop();
                LoopManager.instance.PlayerStopped(this);
                AudioManager.instance.PlayerTerminated(audioPlayer);
                audioPlayer = null;
            }

            Terminate();
        }

        public void StopAtBoundary()
        {
            if (audioPlayer == null)
            {
                // loop is waiting to start, so just terminate the player
                Terminate();
            }
            else
            {
                _queueState = QueueState.Stop;
                _queuedBeat = Conductor.instance.audioBeat;

                // set the playback mode so that the current play through can finish
                audioPlayer.loop = false;
            }
        }

        protected override void AwakeBehavior()
        {
            base.AwakeBehavior();

            Conductor.instance.OnAudioLatencyChanged += OnAudioLatencyChanged;
        }

        public override void OnReclaim()
        {
            base.OnReclaim();

            _queueState = QueueState.NotQueued;
            beatOffset = 0;
            loop = null;
        }

        protected void Update()
        {
            CheckQueue();
        }

        protected void KeepPlaying()
        {
            if (!isPlaying)
                return;

            audioPlayer.loop = true;
            _queueState = QueueState.NotQueued;
        }

        protected void CheckQueue()
        {
            if (_queueState == QueueState.NotQueued)
                return;

            // The queued action fires on the first frame the conductor's beat is past this
            // boundary, which MathE.NearestMod derives from the beat at queue time and the loop
            // duration.
            var nextPossibleBeat = MathE.NearestMod(_queuedBeat, loop.duration, 1);
            
            if (Conductor.instance.audioBeat <= nextPossibleBeat)
                return;

            if (_queueState == QueueState.Play)
                PlayNow();
            
            // PlayNow clears the queue through KeepPlaying, so a queued play never falls through
            // into this stop branch.
            if (_queueState == QueueState.Stop)
                StopNow();

            _queueState = QueueState.NotQueued;
        }

        protected void OnAudioLatencyChanged(float diffLatency)
        {
            if (diffLatency == 0)
                return;

            if (!isPlaying)
                return;
            
            // Skips the audio by the latency difference so playback stays aligned with the
            // conductor's beat.
            audioPlayer.Skip(diffLatency);
        }

        protected void Terminate()
        {
            LoopManager.instance.PlayerTerminated(this);
        }
    }
}
