using UnityEngine;

namespace ConductorSystem {
/// <summary>
/// The beat clock. tempo is in beats per second; beat counts from Play with Time (scaled), and is 0
/// before Play. audioBeat is the beat the audio output is at, audioLatency seconds behind.
/// </summary>
public class Conductor : Singleton<Conductor> {

    #region Public Events

    /// <summary>
    /// difference is how far the audio clock moved, in seconds: the old latency minus the new one,
    /// so players skip their audio by it to stay on audioBeat.
    /// </summary>
    public delegate void AudioLatencyChanged(float difference);
    public event AudioLatencyChanged OnAudioLatencyChanged;
    #endregion

    #region Public Properties

    /// <summary>
    /// Changing the tempo while playing keeps the beat reached so far.
    /// </summary>
    public float tempo {
        get { return _tempo; }
        set {
            _startBeat = beat;
            _startTime = Time.time;
            _tempo = value;
        }
    }

    public float audioLatency {
        get { return _audioLatency; }
        set {
            var difference = _audioLatency - value;
            _audioLatency = value;
            if (difference != 0 && OnAudioLatencyChanged != null) OnAudioLatencyChanged(difference);
        }
    }

    public double beat {
        get {
            if (!_playing) return 0;
            return _startBeat + (Time.time - _startTime) * _tempo;
        }
    }

    public double audioBeat {
        get { return beat - _audioLatency * _tempo; }
    }
    #endregion

    #region Private Properties

    protected float _tempo = 2;
    protected float _audioLatency;
    protected bool _playing;
    protected double _startBeat;
    protected float _startTime;
    #endregion

    #region Public Methods

    /// <summary>
    /// Starts the clock from beat 0.
    /// </summary>
    public void Play () {
        _playing = true;
        _startBeat = 0;
        _startTime = Time.time;
    }
    #endregion
}
}
