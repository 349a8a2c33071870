/*
 * Opens debug windows through UIManager. Each frame it checks for the debug gesture and opens the
 * main debug window, and it exposes methods that open the config and custom-controls windows.
 */
using UnityEngine;
using AssetSystem;
using UserInterface_Old;
using System;

using AdvancedInspector;
using ConfigSystem;
using DebugSystem;

namespace DebugSystem {
[System.Serializable]
public class DebugManager : Singleton<DebugManager> {
	
	/// <summary>
	/// True only in the frame D is pressed, or when exactly four touches are down and the fourth
	/// one ends this frame.
	/// </summary>
	protected bool triggeredDebugGesture {
		get {
			// Press D OR 4 fingers up(for phones)
			if (Input.GetKeyDown(KeyCode.D) || (Input.touchCount == 4 && Input.GetTouch(3).phase == TouchPhase.Ended)) {
				return true;
			}
			return false;
		}
	}
	
	#region Public Methods	
	public void ShowMain() {
		UIManager.instance.CreateAndShowWindow("Debug/DebugUI");
	}

	public void ShowConfig() {
		UIManager.instance.CreateAndShowWindow("Debug/ConfigUI");
	}

	public void ShowCustomControls() {
		UIManager.instance.CreateAndShowWindow("Debug/CustomControlsUI");
	}
	#endregion

	#region Protected Methods
	protected void CheckDebugGesture() {
		if (triggeredDebugGesture) {
			ShowMain();
		}
	}
	
	protected void Update() {
		CheckDebugGesture();
	}
	#endregion
}
}
