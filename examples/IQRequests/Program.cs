/*
 * Round-trips two interval bar requests through RequestXmlConverter, printing the XML and each
 * request read back, then shows what RequestsFromXml returns for a document cut off inside its
 * elements.
 */
using System;
using BrireTo.IQ;

namespace IQRequests
{
    /// <summary>
    /// Builds two interval bar requests, writes them to XML, reads them back, then reads a
    /// malformed document.
    /// </summary>
    static class Program
    {
        static void Main()
        {
            var requests = new[]
            {
                new IntervalBarRequestUser { Interval = 60, IntervalType = 's', BeginFilterTime = new TimeSpan(9, 30, 0), EndFilterTime = new TimeSpan(16, 0, 0) },
                new IntervalBarRequestUser { Interval = 500, IntervalType = 'v' },
            };

            string xml = RequestXmlConverter.RequestsToXml(requests);
            Console.WriteLine(xml);

            foreach (var request in RequestXmlConverter.RequestsFromXml(xml))
                Console.WriteLine("read back: " + request);

            // The document's elements are never closed; the next line prints null or the request
            // count, whichever RequestsFromXml gives back.
            var malformed = RequestXmlConverter.RequestsFromXml("<ArrayOfIntervalBarRequestUser><IntervalBarRequestUser>");
            Console.WriteLine("malformed: " + (malformed == null ? "null" : malformed.Length + " request(s)"));
        }
    }
}
