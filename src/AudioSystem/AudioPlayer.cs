using UnityEngine;

namespace AudioSystem {
/// <summary>
/// Handle for one sound playing on the AudioSource beside it. It stays until
/// AudioManager.PlayerTerminated, even after the sound ends.
/// </summary>
public class AudioPlayer : Behavior {

    #region Public Properties

    public bool loop {
        get { return _source.loop; }
        set { _source.loop = value; }
    }
    #endregion

    #region Private Properties

    protected AudioSource _source;
    #endregion

    #region Public Methods

    public void Stop () {
        _source.Stop();
    }

    /// <summary>
    /// Moves playback by seconds of real time (back when negative), which the pitch scales into clip
    /// time, wrapping within the clip.
    /// </summary>
    public void Skip (float seconds) {
        _source.time = (float)MathE.AbsMod(_source.time + seconds * _source.pitch, _source.clip.length);
    }
    #endregion

    #region Protected Methods

    protected override void AwakeBehavior () {
        base.AwakeBehavior();

        _source = GetComponent<AudioSource>();
    }
    #endregion
}
}
