/*
 * Describes an expected XML element as a tree of expected children and attributes, and parses
 * matching reader content into a ParsedElement. Parse requires the reader to be on this element's
 * start tag. It copies the expected attributes, then walks the content, passing each known child
 * element to that child's own Parse recursively, or storing text when LookForValue is set. Found
 * flags record what was seen and are never reset, so a reused tree keeps earlier results. Missing
 * mandatory attributes or children raise ParsingException.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace DORLATO.Utils.Parser
{
    public class ExpectedElement
    {
        /// <summary>
        /// Keyed by name, so adding a second child or attribute with the same name replaces the
        /// first.
        /// </summary>
        private Dictionary<string, ExpectedElement> Children;
        private Dictionary<string, ExpectedAttribute> Attributes;
        /// <summary>
        /// When true, child elements are skipped and text nodes fill Value instead.
        /// </summary>
        private bool LookForValue;
        public bool Found { get; private set; }
        public bool Mandatory { get; set; }
        public string Name { get; private set; }
        private bool StopWhenEverythingFound;

        public ExpectedElement(string name, bool mandatory, bool lookForValue = false, bool stopWhenEverythingFound = false)
        {
            Name = name;
            Mandatory = mandatory;
            LookForValue = lookForValue;
            Found = false;
            StopWhenEverythingFound = stopWhenEverythingFound;
            Children = new Dictionary<string, ExpectedElement>();
            Attributes = new Dictionary<string, ExpectedAttribute>();
        }

        public void AddExpectedChildren(ExpectedElement element)
        {
            Children[element.Name] = element;
        }

        public void AddExpectedAttribute(ExpectedAttribute attribute)
        {
            Attributes[attribute.Name] = attribute;
        }

        public ParsedElement Parse(XmlReader source)
        {
            bool more = true;
            ParsedElement ret = new ParsedElement(Name);

            // Any other reader position fails immediately, before Found is set.
            if (source.NodeType == XmlNodeType.Element && source.Name == Name)
            {
                Found = true;
                ret.IsEmptyElement = source.IsEmptyElement;

                // populate atributes content
                foreach (string attr in Attributes.Keys)
                {
                    // A present but empty attribute returns "" rather than null, so it counts as
                    // found.
                    string attrValue = source.GetAttribute(attr);
                    if (attrValue != null)
                    {
                        ret.AddAttribute(attr, attrValue);
                    }
                    else if (Attributes[attr].Mandatory)
                    {
                        throw new ParsingException("Attribute not found " + attr);
                    }
                }
                // Move past the start tag so the loop below sees the content; an empty element
                // stays on its tag, as a full one stays on its end tag, for the parent to read past.
                more = ret.IsEmptyElement || source.Read();
            }
            else
            {
                throw new ParsingException("Element (root) not found : " + Name);
            }

            if (!ret.IsEmptyElement)
            {
                // The loop ends at the end of the stream, at a closing tag named like this
                // element, or once everything mandatory is found when early stopping is enabled.
                while (more && (source.NodeType != XmlNodeType.EndElement || source.Name != Name) && !(StopWhenEverythingFound && allFound()))
                {
                    switch (source.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (!LookForValue && Children.ContainsKey(source.Name))
                            {
                                // The child's Parse leaves the reader on its own end tag, and the
                                // Read below moves past it.
                                ret.AddChild(Children[source.Name].Parse(source));
                            }
                            break;
                        case XmlNodeType.Text:
                            if (LookForValue)
                            {
                                // Each text node overwrites Value, and text inside skipped nested
                                // elements also reaches here. For example, <a>x<b>y</b></a> ends
                                // with Value "y".
                                ret.Value = source.Value;
                            }
                            break;
                        default:
                            break;
                    }
                    more = source.Read();
                }
            }

            // check expected children
            foreach (ExpectedElement child in Children.Values)
            {
                // Only direct children are checked here; each child's own Parse has already
                // checked its descendants.
                if (child.Mandatory && !child.Found)
                {
                    throw new ParsingException("Element not found " + child.Name);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true only when this element was found and every mandatory direct child has Found
        /// set.
        /// </summary>
        private bool allFound()
        {
            bool found = true;
            if (!Found)
            {
                return false;
            }

            foreach (ExpectedElement item in Children.Values)
            {
                if (item.Mandatory && !item.Found)
                {
                    found = false;
                    break;
                }
            }
            return found;
        }
    }
}
