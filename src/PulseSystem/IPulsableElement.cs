using System.Collections.Generic;

namespace PulseSystem
{
    /// <summary>
    /// Something a pulse acts on; it receives every pulse, lowest priority value first.
    /// </summary>
    public interface IPulsableElement
    {
        void ApplyPulses(List<Pulse> pulses);
    }
}
