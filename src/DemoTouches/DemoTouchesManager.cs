/*
 * Draws a pooled pointer graphic under each finger on the canvas while demo touches are on, either
 * through isEnabled or through the config flag demoPointer.forceEnabled. Fingers are tracked by id
 * in _pointers from the frame they begin until they end or are cancelled. When both switches are
 * off, Update lifts and reclaims all tracked pointers.
 */
using System.Collections.Generic;
using Interfaces;
using UnityEngine;

namespace DemoTouches {
public class DemoTouchesManager : Singleton<DemoTouchesManager> {
    #region Private Properties

    [SerializeField, NotNull] protected Canvas _canvas = null;
    protected Dictionary<int, DemoPointer> _pointers = new Dictionary<int, DemoPointer>();
    #endregion

    public bool isEnabled = false;

    protected bool _forceEnabled = false;
    #region Methods

    protected void ClearPointers () {
        if (_pointers.Count == 0) return;

        foreach(var fingerId in _pointers.Keys) {
            ReclaimDemoPointer(fingerId);
        }
        _pointers.Clear();
    }

    protected void HandleTouchInput () {
        if (!isEnabled && !_forceEnabled) return;

        foreach(var touch in Input.touches) {
            DemoPointer demoPointer = null;
            switch (touch.phase) {
                case TouchPhase.Began:
                    demoPointer = SpawnDemoPointer(touch.fingerId);
                    break;

                default:
                    // Fingers that began while the feature was off have no pointer and are
                    // skipped.
                    if (_pointers.ContainsKey(touch.fingerId))
                    {
                        demoPointer = _pointers[touch.fingerId];
                    }
                    else
                    {
                        continue;
                    }
                    break;
            }
            // The pointer is moved to the final position before an ending touch lifts it.
            demoPointer.position = touch.position;

            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
                ReclaimDemoPointer(touch.fingerId);
                _pointers.Remove(touch.fingerId);
            }
        }
    }

    /// <summary>
    /// Removal from _pointers is left to the caller, which lets ClearPointers iterate the keys
    /// without changing the dictionary mid-loop. The pool reclaim waits until Lift's promise
    /// resolves.
    /// </summary>
    protected void ReclaimDemoPointer (int fingerId) {
        var pointer = _pointers[fingerId];
        pointer.Lift().Then(
            delegate{
            PoolManager.instance.Reclaim(pointer);
            });
    }

    protected DemoPointer SpawnDemoPointer (int fingerId) {
        var pointer = PoolManager.instance.SpawnAndAttach<DemoPointer>("DemoPointer", _canvas.gameObject);
        // Dictionary.Add throws if this finger id is still tracked.
        _pointers.Add(fingerId, pointer);
        pointer.Drop();
        return pointer;
    }

    protected override void AwakeBehavior () {
        base.AwakeBehavior();
        ApplyConfig();
    }

    protected void Update () {
        HandleTouchInput();
        if (!isEnabled && !_forceEnabled) {
            ClearPointers();
        }
    }

    protected override void ApplyConfig () {
        base.ApplyConfig();
        // A missing key logs an error and leaves force-enable off.
        _forceEnabled = ConfigSystem.ConfigManager.instance.Bool("demoPointer.forceEnabled");
    }
    #endregion
}
}
