/*
 * A mutable node for one parsed element: the name is fixed when it is built, the value and empty
 * flag can be set later, attributes are keyed by name, and children keep the order they were added
 * in.
 */
using System.Collections.Generic;

namespace DORLATO.Utils.Parser
{
    /// <summary>
    /// One element as ExpectedElement.Parse read it: its name, value, attributes and children.
    /// </summary>
    public class ParsedElement
    {
        public string Name { get; private set; }
        public string Value { get; set; }
        public bool IsEmptyElement { get; set; }
        public Dictionary<string, string> Attributes { get; private set; }
        public List<ParsedElement> Children { get; private set; }

        public ParsedElement(string name)
        {
            Name = name;
            Attributes = new Dictionary<string, string>();
            Children = new List<ParsedElement>();
        }

        public void AddAttribute(string name, string value)
        {
            // Indexer assignment rather than Add, so a repeated attribute name replaces the
            // earlier value instead of throwing.
            Attributes[name] = value;
        }

        public void AddChild(ParsedElement element)
        {
            Children.Add(element);
        }
    }
}
