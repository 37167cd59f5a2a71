/*
 * Tests three user-side services: yield payment schedules, XML element encryption and the admin
 * message streamers. The yield tests check the days, types and sizes of the payments
 * CalculatePayments gives for a program of days, yearly percent and payment period. The crypto
 * test checks that encrypting by element name hides every matching element and that decrypting a
 * reparsed copy restores the exact text. The admin tests check that two transaction type names
 * share one value and that a card balance response survives a serialize and deserialize through
 * the streamer manager.
 */
using System;
using System.Linq;
using System.Xml;
using BrireTo.Users.Admin;
using BrireTo.Users.Cryptography;
using BrireTo.Users.Yield;
using Xunit;

namespace BrireTo.Tests.Core
{
    public class YieldManagerTests
    {
        [Fact]
        public void CalculatePayments_PaysWholePeriodsThenTheLeftoverAtMaturity()
        {
            // 30 days = 43200 minutes = 4 weeks of 10080 minutes + 2880 minutes.
            // A week pays 12% * 10080 / 525600 = 0.2301369863%, the leftover 12% * 2880 / 525600 = 0.0657534247%.
            var begin = new DateTime(2024, 1, 1);
            // Payments fall every 7 days from the begin day, on days 8, 15, 22 and 29, and the
            // leftover falls on day 31, 30 days after the begin.
            var payments = YieldManager.CalculatePayments(new YieldProgram(30, 12m, YieldPaymentPeriod.Weekly), begin);

            Assert.Equal(new[] { 8, 15, 22, 29, 31 }, payments.Select(p => p.DateTime.Day).ToArray());
            Assert.Equal(new[] { YieldPaymentType.Normal, YieldPaymentType.Normal, YieldPaymentType.Normal, YieldPaymentType.Normal, YieldPaymentType.Extra }, payments.Select(p => p.Type).ToArray());
            Assert.Equal(0.2301369863m, payments[0].Percent, 10);
            Assert.Equal(0.0657534247m, payments[4].Percent, 10);
            // The percents add up to the rate for the program's length: 4 × 0.2301369863 +
            // 0.0657534247 = 0.9863013699 = 12 × 30 / 365.
            Assert.Equal(12m * 30 / 365, payments.Sum(p => p.Percent), 10);
        }

        [Fact]
        public void CalculatePayments_RefusesMaturityShorterThanPeriod_AndAddsNoExtraWhenEven()
        {
            // Six days are shorter than one week, so no whole period fits and the call throws.
            Assert.Throws<ArgumentException>(() => YieldManager.CalculatePayments(new YieldProgram(6, 12m, YieldPaymentPeriod.Weekly), DateTime.Today));
            // Two days are exactly 48 hours, so no leftover remains and no Extra payment is added.
            Assert.All(YieldManager.CalculatePayments(new YieldProgram(2, 12m, YieldPaymentPeriod.Hourly), DateTime.Today),
                p => Assert.Equal(YieldPaymentType.Normal, p.Type));
        }
    }

    public class XmlCryptoServiceTests
    {
        [Fact]
        public void EncryptedElements_AreHidden_AndDecryptRestoresThem()
        {
            const string xml = "<Settings><Password>first</Password><Host>h</Host><Password>second</Password></Settings>";
            var document = new XmlDocument();
            document.LoadXml(xml);
            var service = new XmlCryptoService();

            // Both Password elements are encrypted and replaced; Host has another name and stays
            // in plain text.
            service.Encrypt(document, "Password");

            Assert.Equal(0, document.GetElementsByTagName("Password").Count);
            Assert.DoesNotContain("first", document.OuterXml);
            Assert.Equal(2, document.GetElementsByTagName("EncryptedData", "http://www.w3.org/2001/04/xmlenc#").Count);
            Assert.Equal("h", document.DocumentElement["Host"].InnerText);

            // A second service decrypts a copy parsed from the text, so the test expects the
            // encrypted text to carry everything needed to restore it.
            var read = new XmlDocument();
            read.LoadXml(document.OuterXml);
            new XmlCryptoService().Decrypt(read);
            Assert.Equal(xml, read.OuterXml);
        }
    }

    public class AdminStreamingTests
    {
        [Fact]
        public void TxTypeWithdrawAndWithdrawal_AreOneValue()
        {
            Assert.Equal(TxType.Withdraw, TxType.Withdrawal);
            // Both command types report the same TxType.
            Assert.Equal(new CmdWithdraw().TxType, new CmdGetAllWithdrawals().TxType);
        }

        [Fact]
        public void CardBalanceResponse_RoundTripsThroughTheAdminStreamerManager()
        {
            var manager = new AdminStreamerManager();
            var response = new RspCardBalance
            {
                CommandId = "c1",
                Result = new CardBalance
                {
                    CardAccount = "CARD1",
                    CardCurrency = "EUR",
                    Items = new[] { new CardBalanceItem { Account = "A1", Currency = "USD", Equity = 10.5m, ConvertedEquity = 9.75m } },
                },
            };
            // A balance with nothing set checks the defaults that come back: an empty item list
            // and an empty card account.
            var empty = new RspCardBalance { Result = new CardBalance() };

            // Serialize, Deserialize, a cast to AdminResponse and To<RspCardBalance> make up the
            // round trip that the asserts read.
            var read = ((AdminResponse)manager.Deserialize(manager.Serialize(response))).To<RspCardBalance>();
            var readEmpty = ((AdminResponse)manager.Deserialize(manager.Serialize(empty))).To<RspCardBalance>();

            Assert.Equal(701, read.ResponseType);
            Assert.Equal("c1", read.CommandId);
            Assert.Equal(AdminEventTypeId.CardBalance, manager.GetStreamer(typeof(CardBalance)).TypeId);
            Assert.Equal("CARD1", read.Result.CardAccount);
            var item = Assert.Single(read.Result.Items);
            Assert.Equal(("A1", "USD", 10.5m, 9.75m), (item.Account, item.Currency, item.Equity, item.ConvertedEquity));
            Assert.Empty(readEmpty.Result.Items);
            Assert.Equal(string.Empty, readEmpty.Result.CardAccount);
        }
    }
}
