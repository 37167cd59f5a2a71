using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace BrireTo.IQ
{
    /// <summary>
    /// Converts list of requests to and from XML
    /// </summary>
    public static class RequestXmlConverter
    {
        /// <summary>
        /// Converts list of requests to XML
        /// </summary>
        /// <param name="requests">The list of requests to convert</param>
        /// <returns>XML as a string</returns>
        public static String RequestsToXml(IntervalBarRequestUser[] requests)
        {
            // Any serializer failure leaves this null, so callers must treat a null result as
            // failure.
            String requestsXml = null;
            try
            {
                XmlSerializer requestSerializer = new XmlSerializer(typeof(IntervalBarRequestUser[]));
                using (StringWriter requestsWriter = new StringWriter())
                {
                    requestSerializer.Serialize(requestsWriter, requests);
                    requestsXml = requestsWriter.ToString();
                }
            }
            catch (System.Exception)
            {
                // Ugly, but we won't have specific exceptions from the serializer
            }
            return requestsXml;
        }

        /// <summary>
        /// Converts XML to list of requests
        /// </summary>
        /// <param name="xml">The source XML as a string, that was created via RequestsToXml</param>
        /// <returns>The list of requests</returns>
        public static IntervalBarRequestUser[] RequestsFromXml(String xml)
        {
            // Stays null when the XML is malformed or of another shape, because every exception is
            // swallowed below.
            IntervalBarRequestUser[] requests = null;
            try
            {
                // The serializer is built per call for the array type, so it reads the same root
                // that RequestsToXml writes.
                XmlSerializer requestSerializer = new XmlSerializer(typeof(IntervalBarRequestUser[]));
                using (StringReader reader = new StringReader(xml))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    requests =  (IntervalBarRequestUser[])requestSerializer.Deserialize(xmlReader);
                }
            }
            catch (System.Exception)
            {
                // Ugly, but we won't have specific exceptions from the serializer
            }
            return requests;
        }

    }
}
