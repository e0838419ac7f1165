/*
 * Fade-in effect that adds no behaviour of its own and passes from, to and speed straight to
 * FadeEffect.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace DORLATO.Theme.Effect
{
    public class FadeInEffect : FadeEffect
    {
        public FadeInEffect(double from, double to, double speed) : base ( from,  to,  speed)
        {
         
        }

    }
}
