/*
 * Keeps a list of pulsable elements and a list of pulses held in ascending priority order;
 * ApplyPulses passes the whole sorted pulse list to each element in turn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PulseSystem
{
    public class PulseManifest
    {
        protected List<IPulsableElement> _elements = new List<IPulsableElement>();
        protected List<Pulse> _pulses = new List<Pulse>();

        public List<IPulsableElement> elements => _elements;
        public List<Pulse> pulses => _pulses;

        public void AddElement(IPulsableElement element)
        {
            _elements.Add(element);
        }

        public void RemoveElement(IPulsableElement element)
        {
            _elements.Remove(element);
        }

        public void AddPulse(Pulse pulse)
        {
            _pulses.Add(pulse);
            // Re-sorts after each add so pulses go out lowest priority first; OrderBy is stable,
            // so equal priorities keep insertion order, and the sorted copy replaces the earlier
            // list.
            _pulses = _pulses.OrderBy(p => p.priority).ToList();
        }

        public void RemovePulse(Pulse pulse)
        {
            _pulses.Remove(pulse);
        }

        public void ApplyPulses()
        {
            foreach(IPulsableElement element in _elements)
                element.ApplyPulses(_pulses);
        }
    }
}
