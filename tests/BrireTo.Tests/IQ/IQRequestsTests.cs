/*
 * Checks the IQFeed interval bar requests. User requests survive a round trip through XML, and
 * malformed XML reads back as null instead of throwing. The provider request formats subscribe and
 * unsubscribe commands and picks its bar type from the interval type character.
 */
using System;
using System.Linq;
using BrireTo.IQ;
using Xunit;

namespace BrireTo.Tests.IQ
{
    using BarType = BrireTo.IQ.BarType;

    public class IQRequestsTests
    {
        [Fact]
        public void RequestsRoundTripThroughXml()
        {
            var requests = new[]
            {
                new IntervalBarRequestUser { Interval = 60, IntervalType = 's', BeginFilterTime = new TimeSpan(9, 30, 0), EndFilterTime = new TimeSpan(16, 0, 0) },
                new IntervalBarRequestUser { Interval = 500, IntervalType = 'v' },
            };

            var read = RequestXmlConverter.RequestsFromXml(RequestXmlConverter.RequestsToXml(requests));

            // ToString compares the requests field by field without relying on Equals.
            Assert.Equal(requests.Select(p => p.ToString()), read.Select(p => p.ToString()));
            Assert.Equal(new TimeSpan(9, 30, 0), read[0].BeginFilterTime);
            // A filter time that was never set reads back as null, not as a zero TimeSpan.
            Assert.Null(read[1].EndFilterTime);
        }

        [Theory]
        [InlineData("<ArrayOfIntervalBarRequestUser><IntervalBarRequestUser>")]
        [InlineData("<ArrayOfIntervalBarRequestUser><IntervalBarRequestUser><Interval>sixty</Interval></IntervalBarRequestUser></ArrayOfIntervalBarRequestUser>")]
        [InlineData("<Requests />")]
        public void MalformedXmlReadsAsNull(string xml)
        {
            Assert.Null(RequestXmlConverter.RequestsFromXml(xml));
        }

        [Fact]
        public void ProviderRequestTakesItsBarTypeFromTheIntervalTypeAndFormatsTheIQFeedCommands()
        {
            var user = new IntervalBarRequestUser { Interval = 3600, IntervalType = 's', BeginFilterTime = new TimeSpan(9, 30, 0), EndFilterTime = new TimeSpan(15, 0, 0) };
            var request = new IntervalBarRequestProvider(user) { Symbol = "@ESH13" };

            // Traced: interval 3600, filter times 09:30 and 15:00 written as 093000 and 150000,
            // the instance's RequestID, then the interval type 's'. Each command ends with CRLF.
            Assert.Equal("BW,@ESH13,3600,,,1,093000,150000," + request.RequestID + ",s,,,\r\n", request.ToSubscribeCommand());
            Assert.Equal("BR,@ESH13," + request.RequestID + ",\r\n", request.ToUnsubscribeCommand());
            // Each provider request gets its own RequestID, even when built from the same user
            // request.
            Assert.NotEqual(request.RequestID, new IntervalBarRequestProvider(user).RequestID);

            // An unset type and 'S' give SECOND, 'V' gives TICKBAR, 't' gives TREND, and 'm' gives
            // MINUTE, as does 'x', which matches none of the others.
            Assert.Equal(new[] { BarType.SECOND, BarType.SECOND, BarType.TICKBAR, BarType.TREND, BarType.MINUTE, BarType.MINUTE },
                new char?[] { null, 'S', 'V', 't', 'm', 'x' }.Select(p => new IntervalBarRequestProvider(new IntervalBarRequestUser { IntervalType = p }).BarType).ToArray());
        }
    }
}
