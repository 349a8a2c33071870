/*
 * Measures frame rate over windows of more than two seconds of unscaled time. It keeps the last
 * window's rate, the highest rate seen and a running mean over all windows since the last reset.
 */
using System;
using UnityEngine;

namespace DebugSystem {
[System.Serializable]
public class FPSMonitor : Behavior {
    #region Public Properties
    [AdvancedInspector.Inspect]
    public float FPS { get; protected set; }
    
    [AdvancedInspector.Inspect]
    public float maxFPS { get; protected set; }

    [AdvancedInspector.Inspect]
    public float avgFPS { get; protected set; }
    #endregion

    #region Protected Variables

    protected int startFrameCount = 0;
    protected float startTime = 0;
    protected int updateCount = 0;
    protected float updateRateInSeconds = 2f;
    #endregion

    #region Protected Properties

	/// <summary>
	/// Sum of all earlier samples; valid only after updateCount has already been incremented for
	/// the new sample.
	/// </summary>
	protected double accumulatedAvg { get { return avgFPS*(updateCount - 1); } }	
    #endregion
    #region Methods

    [AdvancedInspector.Inspect]
    public void ResetCounters () {
        FPS = 0;
        maxFPS = 0;
        avgFPS = 0;
        updateCount = 0;
        startFrameCount = Time.frameCount;
        startTime = Time.unscaledTime;
    }

    protected override void AwakeBehavior () {
        base.AwakeBehavior();
        ResetCounters();
    }
    
    protected void Update () {
        var frameCount = Time.frameCount - startFrameCount;
        // Unscaled time keeps the sampling going while timeScale is 0.
        var timeDelta = Time.unscaledTime - startTime;

        if (timeDelta > updateRateInSeconds) {
            ++updateCount;

            FPS = frameCount/timeDelta;

            // Advancing the window start by exactly what was measured starts the next window at
            // this frame.
            startFrameCount += frameCount;
            startTime += timeDelta;
            
            maxFPS = Mathf.Max(maxFPS, FPS);
            // Running mean: after one sample of 50, a new sample of 60 with updateCount 2 gives
            // (50*1 + 60)/2 = 55.
            avgFPS = (float)((accumulatedAvg + FPS)/updateCount);

        }
    }
    #endregion
}
}
