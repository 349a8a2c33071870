/*
 * Registers an asset source with AssetManager on awake, a ResourcesAssetSource created with the
 * path "Assets".
 */
using UnityEngine;

using AssetSystem;

namespace UserInterface.Examples {
public class Startup : MonoBehaviour {
	protected void Awake () {
		AssetManager.instance.AddSource( new ResourcesAssetSource( "Assets" ) );
	}
}
}
