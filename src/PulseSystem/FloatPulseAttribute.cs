namespace PulseSystem
{
    /// <summary>
    /// A named number carried by a pulse, e.g. "scale" 3.
    /// </summary>
    public class FloatPulseAttribute : PulseAttribute
    {
        public float value;

        public FloatPulseAttribute(string name, float value) : base(name)
        {
            this.value = value;
        }
    }
}
