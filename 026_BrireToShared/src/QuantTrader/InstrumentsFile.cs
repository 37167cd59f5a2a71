/*
 * Stores a list of symbols as an XML file. The getter parses the file's data on every access and
 * copies each node's symbol into an array. The setter builds a fresh document from the given
 * symbols and saves it, replacing the previous content entirely.
 */
using System.Collections.Generic;
using BrireTo.StrategyXml;

namespace BrireTo.Shared.QuantTrader
{
    public class InstrumentsFile : XmlFile
    {
        #region Constructors

        public InstrumentsFile()
        {
            // Going through the setter writes an empty symbols document, so a new InstrumentsFile
            // already holds parseable XML.
            Symbols = new string[0];
        }

        #endregion

        #region Properties

        public string[] Symbols
        {
            get
            {
                // Create list
                List<string> list = new List<string>();

                // Load document
                SymbolsXmlDocument document = GetDocument<SymbolsXmlDocument>();

                // Add symbols
                foreach (SymbolXmlNode node in document.Symbols)
                    list.Add(node.Symbol);
                
                // Return as array
                return list.ToArray();
            }
            set
            {
                // New document
                SymbolsXmlDocument document = new SymbolsXmlDocument();
                // Symbols are added in array order. An empty array saves a document with no
                // symbols, and a null array throws when the loop starts.
                foreach (string symbol in value)
                    document.Symbols.Add(symbol);

                // Save
                SetDocument(document);
            }
        }
        #endregion
    }
}
