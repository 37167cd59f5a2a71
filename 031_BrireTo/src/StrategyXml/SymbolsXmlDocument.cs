/*
 * Models an instruments XML document whose root holds one symbols list, with one symbol element
 * for each symbol name, stored as the element text. Reading Symbols creates the list element if it
 * is missing, and Add appends a symbol element with the given text.
 */
using BrireTo.Xml;

namespace BrireTo.StrategyXml
{
    /// <summary>
    /// The instruments file of a strategy project: instruments/symbols/symbol elements, one a symbol.
    /// </summary>
    public class SymbolsXmlDocument : XmlDocumentBase
    {
        public SymbolsXmlDocument() : base("instruments")
        {
        }

        public SymbolListXmlNode Symbols => GetChildNode<SymbolListXmlNode>();
    }

    public class SymbolListXmlNode : ListXmlNode<SymbolXmlNode>
    {
        public override string NodeName => "symbols";

        /// <summary>
        /// Always appends a new element, so adding the same symbol twice gives two entries.
        /// </summary>
        public SymbolXmlNode Add(string symbol)
        {
            var node = AppendChildNode();
            node.Symbol = symbol;
            return node;
        }
    }

    public class SymbolXmlNode : XmlNodeBase
    {
        public override string NodeName => "symbol";

        public string Symbol
        {
            get { return GetStringValue(); }
            set { SetStringValue(value); }
        }
    }
}
