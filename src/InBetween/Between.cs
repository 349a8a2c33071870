using UnityEngine;
using DG.Tweening;
using RSG;
using System;

namespace InBetween {
    /// <summary>
    /// A kind of fluent wrapper around tweening with DOTween.
    /// </summary>
    public class Between {
        /// <summary>
        /// The sequence being used for tweening.
        /// </summary>
        public Sequence sequence { get; protected set; }

        /// <summary>
        /// The number of tweens in the current sequence.
        /// </summary>
        public int numTweens { get; protected set; }

        /// <summary>
        /// The ease setting.
        /// </summary>
        public Ease ease {
            // Needs an existing sequence. Call it after Append, Join, Insert, AppendInterval or
            // Promise, which create one.
            set {
                sequence.SetEase( value );
            }
        }

        /// <summary>
        /// True if currently playing.
        /// </summary>
        public bool playing {
            get {
                // Ensure that the sequence is initialized.
                EnsureInitialized();

                // AppendInterval does not count as a tween. A sequence holding only intervals is
                // never reported as playing.
                return numTweens > 0 && sequence.IsPlaying();
            }
        }

        /// <summary>
        /// True if Between should update independent of timescale.
        /// </summary>
        protected bool _independentUpdate;
        public bool independentUpdate {
            get {
                return _independentUpdate;
            }
            set {
                _independentUpdate = value;

                // This re-applies the flag to an existing sequence. If there is none yet,
                // CreateSequence applies it later.
                UpdateSequenceIndepedentUpdate();
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Between() {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public Between(bool independentUpdate = false) {
            this.independentUpdate = independentUpdate;
        }

        /// <summary>
        /// Constructor. Accepts the first tween.
        /// </summary>
        public Between(Tween tween) {
            // independentUpdate stays false here. Set it afterwards to re-apply it to the
            // sequence.
            Append( tween );
        }

        /// <summary>
        /// Appends a tween to the end of the sequence.
        /// </summary>
        /// <param name="tween">The tween to add to the end of the sequence.</param>
        public Between Append(Tween tween) {
            // Ensure the sequence is initialized.
            EnsureInitialized();

            sequence.Append( tween );

            ++numTweens;

            return this;
        }

        /// <summary>
        /// Joins a tween to the last appended tween so that they play together.
        /// </summary>
        /// <param name="tween">The tween to add to the sequence.</param>
        public Between Join(Tween tween) {
            // Ensure the sequence is initialized.
            EnsureInitialized();

            sequence.Join( tween );

            ++numTweens;

            return this;
        }

        /// <summary>
        /// Inserts a tween at the specified position in the sequence.
        /// </summary>
        /// <param name="atPosition">The position in the sequence to insert the tween.</param>
        /// <param name="tween">The tween to insert.</param>
        public Between Insert(float atPosition, Tween tween) {
            // Ensure the sequence is initialized.
            EnsureInitialized();

            sequence.Insert( atPosition, tween );

            ++numTweens;

            return this;
        }

        /// <summary>
        /// Adds a brief delay to the sequence.
        /// </summary>
        /// <param name="interval">The length of the delay in seconds.</param>
        public Between AppendInterval(float interval) {
            // Ensure the sequence is initialized.
            EnsureInitialized();

            sequence.AppendInterval( interval );

            return this;
        }

        /// <summary>
        /// Gets a promise that will resolve when the sequence has completed.
        /// </summary>
        /// <returns>The promise.</returns>
        public IPromise Promise() {
            // Ensure the sequence is initialized.
            EnsureInitialized();

            // Create the promise.
            var promise = new Promise();

            // The callback goes at the current end. Tweens appended after Promise() therefore run
            // after the promise resolves, and each call adds its own callback.
            sequence.AppendCallback( () => promise.Resolve() );

            return promise;
        }

        /// <summary>
        /// Kills the current sequence and starts a new one.
        /// </summary>
        /// <param name="complete">If true, kills and completes the current sequence.</param>
        public Between KillAndReset(bool complete = true) {
            // Ensure the sequence is initialized.
            EnsureInitialized();

            // With complete true, the old sequence is sent to its end state before being killed.
            sequence.Kill( complete );

            // The new sequence picks up independentUpdate through CreateSequence.
            CreateSequence();

            numTweens = 0;

            return this;
        }

        /// <summary>
        /// Sets the ease.
        /// </summary>
        /// <param name="ease">The ease.</param>
        public Between SetEase(Ease ease) {
            this.ease = ease;

            return this;
        }

        /// <summary>
        /// Sets the loops.
        /// </summary>
        /// <param name="numLoops">The number of times to loop.</param>
        /// <param name="type">Type of looping.</param>
        public Between SetLoops(int numLoops, LoopType type = LoopType.Yoyo) {
            // Needs an existing sequence, as the ease setter does. The default loop type is Yoyo.
            sequence.SetLoops( numLoops, type );

            return this;
        }

        protected void CreateSequence() {
            sequence = DOTween.Sequence();

            // Update the sequence's settings.
            UpdateSequenceIndepedentUpdate();
        }

        protected void EnsureInitialized() {
            if( sequence == null ) {
                CreateSequence();
            }
        }

        protected void UpdateSequenceIndepedentUpdate() {
            if( sequence == null ) {
                return;
            }

            // Only timescale independence varies here; the update type is always Normal.
            sequence.SetUpdate( UpdateType.Normal, independentUpdate );
        }
    }
}
