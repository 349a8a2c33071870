namespace PulseSystem
{
    /// <summary>
    /// Owns the manifest and applies its pulses to its elements every frame.
    /// </summary>
    public class PulseManager : Singleton<PulseManager>
    {
        protected PulseManifest _manifest = new PulseManifest();

        public PulseManifest manifest => _manifest;

        protected void Update()
        {
            _manifest.ApplyPulses();
        }
    }
}
