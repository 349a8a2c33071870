/*
 * Holds a single public name string, set once through the constructor.
 */
using UnityEngine;
using System.Dynamic;

namespace PulseSystem
{
    public class PulseAttribute
    {
        public string name;

        public PulseAttribute(string name)
        {
            this.name = name;
        }
    }
}
