using System;
using UnityEngine;

namespace AudioSystem {
/// <summary>
/// Plays each sound on an AudioSource of its own, on a child object of the manager. The clip is a
/// silent placeholder as long as the resource.
/// </summary>
public class AudioManager : Singleton<AudioManager> {

    #region Private Properties

    protected int _frequency = 44100;
    #endregion

    #region Public Methods

    /// <summary>
    /// Starts playback at time seconds into the clip.
    /// </summary>
    public AudioPlayer Play (AudioResource resource, float time, float pitch, bool loop) {
        var playerObject = new GameObject(resource.id);
        playerObject.transform.SetParent(transform, false);

        var source = playerObject.AddComponent<AudioSource>();
        var samples = Math.Max(1, (int)(resource.length * _frequency));
        source.clip = AudioClip.Create(resource.id, samples, 1, _frequency, false);
        source.pitch = pitch;
        source.loop = loop;
        source.Play();
        source.time = time;

        return playerObject.AddComponent<AudioPlayer>();
    }

    /// <summary>
    /// Releases a player once its owner is done with it.
    /// </summary>
    public void PlayerTerminated (AudioPlayer player) {
        Destroy(player.gameObject);
    }
    #endregion
}
}
