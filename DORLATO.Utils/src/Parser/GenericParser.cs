/*
 * Advances an XmlReader to the first start element named like the expected root, then hands the
 * reader to that element's Parse.
 */
using System.Xml;

namespace DORLATO.Utils.Parser
{
    public class GenericParser
    {
        public ParsedElement Parse(XmlReader source, ExpectedElement waited_root)
        {
            while (source.NodeType != XmlNodeType.Element || source.Name != waited_root.Name)
            {
                if (!source.Read())
                {
                    throw new ParsingException("Can't find waited root node");
                }
            }

            return waited_root.Parse(source);
        }
    }
}
