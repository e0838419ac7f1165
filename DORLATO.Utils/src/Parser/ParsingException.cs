using System;

namespace DORLATO.Utils.Parser
{
    /// <summary>
    /// Thrown by the parser when the XML lacks an expected element or a mandatory attribute.
    /// </summary>
    public class ParsingException : Exception
    {
        public ParsingException(string message)
            : base(message)
        {
        }
    }
}
