/*
 * Describes one expected XML attribute by name, and whether its absence makes
 * ExpectedElement.Parse throw.
 */
namespace DORLATO.Utils.Parser
{
    public class ExpectedAttribute
    {
        public string Name { get; private set; }
        public bool Mandatory { get; private set; }

        public ExpectedAttribute(string name, bool mandatory)
        {
            Name = name;
            Mandatory = mandatory;
        }
    }
}
