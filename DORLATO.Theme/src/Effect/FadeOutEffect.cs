/*
 * A fade effect preset that passes 1, 0 and 3 to FadeEffect.
 */
namespace DORLATO.Theme.Effect
{
    public class FadeOutEffect : FadeEffect
    {
        public FadeOutEffect()
            : base(1, 0, 3)
        {
        }
    }
}
