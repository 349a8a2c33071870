/*
 * Manual test harness for LoopManager. On awake it registers Resources as an asset source, starts
 * the Conductor and loads three loop resources. Inspector buttons then play or stop each loop
 * either at once or through the boundary variants. The All buttons call the three single buttons
 * in order. The loaded list is reached by indices 0 to 2, so the buttons depend on LoadLoops
 * having finished.
 */
using System.Collections.Generic;
using AdvancedInspector;
using System.Linq;
using DG.Tweening;
using LoopSystem;
using UnityEngine;
using RSG;
using AssetSystem;
using ConductorSystem;
using ResourceSystem;

namespace LoopSystem.Tests {
    // Tests the loop system.
    public class LoopSystemTests : Behavior {
        /// <summary>
        /// Empty until LoadLoops resolves. Pressing a button before then indexes an empty list and
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        protected List<LoopResource> _loops = new List<LoopResource>();

        /// <summary>
        /// Awake this instance.
        /// </summary>
        protected override void AwakeBehavior() {
            // Perform default Behavior's awake stuff-
            base.AwakeBehavior();

            // Add the resource directory as a valid place to load assets from.
            AssetManager.instance.AddSource(
                new ResourcesAssetSource()
            );

            // Play the conductor very fast.
            Conductor.instance.tempo = 1.5f;
            Conductor.instance.Play();

            // Loading is asynchronous, so AwakeBehavior returns before the loops arrive.
            LoadLoops();
        }

        [Inspect]
        public void PlayLoop1() {
            LoopManager.instance.PlayNow( _loops[0] );
        }

        [Inspect]
        public void PlayLoop2() {
            LoopManager.instance.PlayNow( _loops[1] );
        }

        [Inspect]
        public void PlayLoop3() {
            LoopManager.instance.PlayNow( _loops[2] );
        }

        [Inspect]
        public void StopLoop1() {
            // Stopping goes by the resource's id, while playing takes the resource itself.
            LoopManager.instance.StopNow( _loops[0].id );
        }

        [Inspect]
        public void StopLoop2() {
            LoopManager.instance.StopNow( _loops[1].id );
        }

        [Inspect]
        public void StopLoop3() {
            LoopManager.instance.StopNow( _loops[2].id );
        }

        [Inspect]
        public void PlayAll() {
            PlayLoop1();
            PlayLoop2();
            PlayLoop3();
        }

        [Inspect]
        public void StopAll() {
            StopLoop1();
            StopLoop2();
            StopLoop3();
        }

        [Inspect]
        public void PlayLoop1AtBoundary() {
            // The AtBoundary buttons call LoopManager's PlayAtBoundary and StopAtBoundary instead
            // of PlayNow and StopNow.
            LoopManager.instance.PlayAtBoundary( _loops[0] );
        }

        [Inspect]
        public void PlayLoop2AtBoundary() {
            LoopManager.instance.PlayAtBoundary( _loops[1] );
        }

        [Inspect]
        public void PlayLoop3AtBoundary() {
            LoopManager.instance.PlayAtBoundary( _loops[2] );
        }

        [Inspect]
        public void StopLoop1AtBoundary() {
            LoopManager.instance.StopAtBoundary( _loops[0].id );
        }

        [Inspect]
        public void StopLoop2AtBoundary() {
            LoopManager.instance.StopAtBoundary( _loops[1].id );
        }

        [Inspect]
        public void StopLoop3AtBoundary() {
            LoopManager.instance.StopAtBoundary( _loops[2].id );
        }

        [Inspect]
        public void PlayAllAtBoundary() {
            PlayLoop1AtBoundary();
            PlayLoop2AtBoundary();
            PlayLoop3AtBoundary();
        }

        [Inspect]
        public void StopAllAtBoundary() {
            StopLoop1AtBoundary();
            StopLoop2AtBoundary();
            StopLoop3AtBoundary();
        }

        protected void LoadLoops() {
            List<string> ids = new List<string>() {
                "loop.1",
                "loop.2",
                "loop.3"
            };

            // The three ids are requested in one call. The resolved collection is copied into
            // _loops in the order it yields.
            ResourceManager.instance.LoadAll<LoopResource>( ids ).Then(
                ( loops ) => {
                    _loops = loops.ToList();

                    // The loops are in, so PlayAll can index them when this delay fires. The delay
                    // is 0.01 s and ignores timescale.
                    DOVirtual.DelayedCall(
                        0.01f,
                        () => PlayAll(),
                        ignoreTimeScale:true
                    );
                }
            ).Catch( ( error ) => {
                // A failed load leaves _loops as it was, so PlayAll is never scheduled.
                LogE.Log( this, "Couldn't load loops. Error:\n", error );
            } );
        }
    }
}
