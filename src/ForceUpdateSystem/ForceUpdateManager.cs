/*
 * Shows an update canvas when the installed app version is below the minimum supported version in
 * the "force_update" resource, which is loaded asynchronously on wake. Its button opens the
 * platform's download link.
 */
using AdvancedInspector;
using ResourceSystem;
using UnityEngine.UI;
using UnityEngine;
using System;

namespace ForceUpdateSystem {
public class ForceUpdateManager : Singleton<ForceUpdateManager> {

    #region Public Properties

    [Inspect]
    public bool showing {
        get { return _canvas.gameObject.activeSelf; }
        set { _canvas.gameObject.SetActive(value); }
    }
    #endregion

    #region Private Properties

    [SerializeField, NotNull] protected Canvas _canvas = null;
    #endregion

    protected ForceUpdateResource _resource;
    protected string _dataResourceId = "force_update";
    #region Methods

    public void OnUpdateClicked () {
        if (_resource == null) return;
        // iPhone players get the iOS link; every other platform, the editor included, gets the
        // Android one.
        Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer
            ? _resource.downloadUrlIOS
            : _resource.downloadUrlAndroid);
    }

    protected void CheckShow () {
        if (_resource == null) return;

        var installedVersion = new Version(Application.version);
        var minVersion = new Version(_resource.minSupportedVersion);

        // System.Version compares part by part, and a missing part counts as lower. Installed
        // "1.4.2" against "1.5" shows the canvas, and so does "1.5" against "1.5.0". Both strings
        // need at least major and minor parts, or the constructor throws.
        if (installedVersion >= minVersion) return;
        // Only ever set to true here, so once shown the canvas stays up.
        showing = true;
    }

    protected void LoadData () {
        ResourceManager.instance.Load<ForceUpdateResource>(_dataResourceId)
            .Then(delegate(ForceUpdateResource dataResource) {
                _resource = dataResource;
                CheckShow();
            })
            .Catch(delegate (Exception error) {
                LogE.Error(this, "Could not load force update data. Resource system returned error: " + error);
            });
    }

    protected override void AwakeBehavior () {
        base.AwakeBehavior();

        LoadData();
    }
    #endregion
}
}
