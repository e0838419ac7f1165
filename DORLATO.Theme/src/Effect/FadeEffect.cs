namespace DORLATO.Theme.Effect
{
    /// <summary>
    /// A fade from one opacity to another at a speed; it keeps the three values for the code that
    /// plays the effect.
    /// </summary>
    public class FadeEffect
    {
        public double From { get; private set; }
        public double To { get; private set; }
        public double Speed { get; private set; }

        public FadeEffect(double from, double to, double speed)
        {
            From = from;
            To = to;
            Speed = speed;
        }
    }
}
