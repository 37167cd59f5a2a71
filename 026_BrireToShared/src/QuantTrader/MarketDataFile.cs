/*
 * Stores a package's market-data requests as an XML file and converts them to and from Request
 * objects.
 */
using System.Collections.Generic;

namespace BrireTo.Shared.QuantTrader
{
    public class MarketDataFile : XmlFile
    {
        #region Properties

        /// <summary>
        /// The getter re-parses the file each time. A node with data type 6 becomes a BarRequest
        /// built from the node's bar type and bar size, and every other type becomes a plain
        /// Request, so the same list written through the setter comes back with its bar requests
        /// restored. The result keeps document order.
        /// </summary>
        public Request[] Requests
        {
            get
            {
                // Create Request list
                List<Request> list = new List<Request>();

                // Load document
                MarketDataXmlDocument document = GetDocument<MarketDataXmlDocument>();

                // Add requests
                foreach (RequestXmlNode node in document.Requests)
                {
                    // Get data type
                    byte dataType = node.DataType;

                    // Check if it's bars
                    if (dataType == 6)
                    {
                        // New bar
                        BarRequest bar = new BarRequest(node.BarType.Value, node.BarSize.Value);
                        list.Add(bar);
                    }
                    else
                    {
                        // Add data type
                        var request = new Request(dataType);
                        list.Add(request);
                    }
                }

                // Result to return
                return list.ToArray();
            }
            set
            {
                // New document
                MarketDataXmlDocument document = new MarketDataXmlDocument();
                // Each Request, including any BarRequest, is handed to the document's request list
                // in array order. The whole file is then replaced.
                foreach (Request request in value)
                    document.Requests.Add(request);

                // Save
                SetDocument(document);
            }
        }
        #endregion
    }
}
