/*
 * Event data carrying an index, an item and a mouse-click flag.
 */
using System;

namespace DORLATO.Theme.Coverflow
{
    public class CoverFlowEventArgs : EventArgs
    {
        public int Index { get; set; }
        public object Item { get; set; }
        public bool MouseClick { get; set; }
    }
}
