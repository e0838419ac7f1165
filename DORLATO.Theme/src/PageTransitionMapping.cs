/*
 * Pairs a page string with a transition string; the parameterless constructor leaves both null
 * until the properties are set.
 */
namespace DORLATO.Theme
{
    public class PageTransitionMapping
    {
        public string Page { get; set; }

        public string Transition { get; set; }

        public PageTransitionMapping()
        {
        }

        public PageTransitionMapping(string Page, string Transition)
        {
            this.Page       = Page;
            this.Transition = Transition;
        }
    }
}
