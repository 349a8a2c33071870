/*
 * Switches a capture mode from gestures checked every frame. S or a six-finger release toggles
 * plain screenshot mode, and P toggles a paused mode that freezes game time and audio. Each
 * assignment raises OnCaptureModeChanged with the previous mode.
 */
using Interfaces;
using UnityEngine;

namespace FootageSystem {
public class FootageManager : Singleton<FootageManager> {
    public enum CaptureMode {
        None,
        Screenshot,
        PausedScreenshot
    }

    #region Public Events
    public delegate void CaptureModeChanged (CaptureMode previousMode);
    public event CaptureModeChanged OnCaptureModeChanged;
    #endregion

    #region Public Properties

    [AdvancedInspector.Inspect]
    public CaptureMode captureMode {
        get { return _captureMode; }
        // The event fires before pausing or unpausing, so handlers still see the old timeScale.
        // Leaving the paused mode sets timeScale to 1, not to its value before pausing.
        protected set {
            var previousMode = _captureMode;
            _captureMode = value;

            // Broadcast event
            if (OnCaptureModeChanged != null) OnCaptureModeChanged(previousMode);

            // Pause
            if (captureMode == CaptureMode.PausedScreenshot) {
                Time.timeScale = 0;
                AudioListener.pause = true;
            }

            // Unpause
            if (previousMode == CaptureMode.PausedScreenshot && captureMode != CaptureMode.PausedScreenshot) {
                Time.timeScale = 1;
                AudioListener.pause = false;
            }
        }
    }
    #endregion

    #region Private Properties
    protected CaptureMode _captureMode;

    protected bool triggeredScreenshotGesture {
        get {
            // Press S OR 6 fingers up(for phones)
            if (Input.GetKeyDown(KeyCode.S) || (Input.touchCount == 6 && Input.GetTouch(5).phase == TouchPhase.Ended)) {
                return true;
            }
            return false;
        }
    }

    protected bool triggeredPausedScreenshotGesture {
        get {
            // Press P
            if (Input.GetKeyDown(KeyCode.P)) return true;
            return false;
        }
    }
    #endregion

    #region Private Methods

    protected void CheckGestures() {
        if (triggeredScreenshotGesture) {
            // Both gestures in one frame are applied in order, so P wins: from Screenshot, S moves
            // to None and then P moves to PausedScreenshot.
            captureMode = captureMode == CaptureMode.Screenshot ? CaptureMode.None : CaptureMode.Screenshot;
        }

        if (triggeredPausedScreenshotGesture) {
            captureMode = captureMode == CaptureMode.PausedScreenshot ? CaptureMode.None : CaptureMode.PausedScreenshot;
        }
    }

    protected void Update() {	
        CheckGestures();
    }
    #endregion
}
}
