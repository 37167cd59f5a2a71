/*
 * Defines admin response messages, the payloads they carry and binary streamers for those
 * payloads. Each response subclass gives its base constructor a fixed numeric response type. It
 * keeps its data in AdminResponse's named value store, read and written by string key through
 * GetValue/SetValue and GetValues/SetValues. Each payload class has a paired ObjectStreamer whose
 * constructor sets a type id and target type, and whose Write emits fields in a fixed order that
 * Read must mirror exactly. Counts come before repeated items, optional decimals carry a presence
 * flag, and null strings or arrays are written as empty, so they read back as empty rather than
 * null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrireTo;

namespace BrireTo.Users.Admin
{
	/// <summary>
	/// Base for responses carrying one object; the getter and setter must use the same key
	/// "Result", or values set here are not found on read.
	/// </summary>
	public class ResultAdminResponse<TResult> : AdminResponse where TResult : class
	{
		protected ResultAdminResponse(int responseType) : base(responseType) { }

		public TResult Result
		{
			get { return this.GetValue<TResult>("Result"); }
			set { SetValue("Result", value); }
		}
	}

	/// <summary>
	/// Same pattern as ResultAdminResponse, but it stores an array under the key "ResultArray"
	/// through the multi-value accessors.
	/// </summary>
	public class ResultArrayAdminResponse<TResult> : AdminResponse where TResult : class
	{
		protected ResultArrayAdminResponse(int responseType) : base(responseType) { }

		public TResult[] ResultArray
		{
			get { return this.GetValues<TResult>("ResultArray"); }
			set { SetValues("ResultArray", value); }
		}
	}

	/// <summary>
	/// Base for responses whose only payload is one string under "Text"; the init-user, reload and
	/// provider-action responses derive from it.
	/// </summary>
	public class TextAdminResponse : AdminResponse
	{
		protected TextAdminResponse(int responseType) : base(responseType) { }

		public string Text
		{
			get { return this.GetValue<string>("Text"); }
			set { SetValue("Text", value); }
		}
	}

	public class RspInitUser : TextAdminResponse
	{
		public RspInitUser() : base(102) { }
	}

	public class RspAccountTransactions : ResultArrayAdminResponse<AccountTransaction>
	{
		public RspAccountTransactions() : base(206) { }
	}

	public class RspPortfolioBalance : AdminResponse
	{
		public RspPortfolioBalance() : base(216) { }

		public decimal? Balance
		{
			get { return this.GetValue<decimal?>("Balance"); }
			set { SetValue("Balance", value); }
		}
	}

	public class RspAllAccountTransactions : AdminResponse
	{
		public RspAllAccountTransactions() : base(210) { }

		public string CurrencyName
		{
			get { return this.GetValue<string>("CurrencyName"); }
			set { SetValue("CurrencyName", value); }
		}

		public decimal Amount
		{
			get { return this.GetValue<decimal>("Amount"); }
			set { SetValue("Amount", value); }
		}
	}

	public class RspAccountValue : AdminResponse
	{
		public RspAccountValue() : base(205) { }

		public decimal? AccountValue
		{
			get { return this.GetValue<decimal?>("AccountValue"); }
			set { SetValue("AccountValue", value); }
		}

		public int? CurrencyId
		{
			get { return this.GetValue<int?>("CurrencyId"); }
			set { SetValue("CurrencyId", value); }
		}

		public string CurrencyName
		{
			get { return this.GetValue<string>("CurrencyName"); }
			set { SetValue("CurrencyName", value); }
		}
	}

	/// <summary>
	/// Uses the same number 105 as CmdLogoutUser; the reload responses 402 and 403 likewise match
	/// their commands.
	/// </summary>
	public class RspLogoutUser : AdminResponse
	{
		public RspLogoutUser() : base(105) { }
	}

	public class RspLoggedInUsers : ResultArrayAdminResponse<string>
	{
		public RspLoggedInUsers() : base(104) { }
	}

	public class RspPortfolioAccountTransactions : ResultAdminResponse<PortfolioAccountTransactionsResult>
	{
		public RspPortfolioAccountTransactions() : base(215) { }
	}

	public class RspPortfolioTransactions : ResultAdminResponse<PortfolioTransactionsResult>
	{
		public RspPortfolioTransactions() : base(214) { }
	}

	public class RspPortfolioInfo : ResultAdminResponse<BrireTo.PortfolioInfo>
	{
		public RspPortfolioInfo() : base(203) { }
	}

	public class RspPortfolioPerformance : ResultArrayAdminResponse<BrireTo.PortfolioPerformanceRecord>
	{
		public RspPortfolioPerformance() : base(204) { }
	}

	public class RspFXValuation : AdminResponse
	{
		public RspFXValuation() : base(801) { }

		public decimal? ConvertedAmount
		{
			get { return this.GetValue<decimal?>("ConvertedAmount"); }
			set { SetValue("ConvertedAmount", value); }
		}
	}

	public class RspExchange : ResultAdminResponse<ExchangeResult>
	{
		public RspExchange() : base(209) { }
	}

	public class RspAllBalances : AdminResponse
	{
		public RspAllBalances() : base(513) { }

		public BrireTo.StreamInfo.StreamClientInfo[] Clients
		{
			get { return this.GetValues<BrireTo.StreamInfo.StreamClientInfo>("Clients"); }
			set { SetValues("Clients", value); }
		}

		/// <summary>
		/// Each decimal is boxed into an object array before storing, while the getter reads them
		/// back typed; Cast needs a non-null array, so this setter does not accept null.
		/// </summary>
		public decimal[] Balances
		{
			get { return this.GetValues<decimal>("Balances"); }
			set { SetValues("Balances", value.Cast<object>().ToArray()); }
		}
	}

	public class RspRiskParameters : AdminResponse
	{
		public RspRiskParameters() : base(401) { }

		public bool? IsEnabled
		{
			get { return this.GetValue<bool?>("IsEnabled"); }
			set { SetValue("IsEnabled", value); }
		}

		public string[] AllowedToTrade
		{
			get { return this.GetValues<string>("AllowedToTrade"); }
			set { SetValues("AllowedToTrade", value); }
		}

		public string[] RestrictedToTrade
		{
			get { return this.GetValues<string>("RestrictedToTrade"); }
			set { SetValues("RestrictedToTrade", value); }
		}

		public double? Leverage
		{
			get { return this.GetValue<double?>("Leverage"); }
			set { SetValue("Leverage", value); }
		}
	}

	/// <summary>
	/// Has no fields of its own; only its response type 1 sets it apart.
	/// </summary>
	public class RspReject : AdminResponse
	{
		public RspReject() : base(1) { }
	}

	public class RspReloadAlgoUserItems : TextAdminResponse
	{
		public RspReloadAlgoUserItems() : base(403) { }
	}

	public class RspReloadRiskParameters : TextAdminResponse
	{
		public RspReloadRiskParameters() : base(402) { }
	}

	public class RspProviderAction : TextAdminResponse
	{
		public RspProviderAction() : base(602) { }
	}

	public class RspProviderList : ResultArrayAdminResponse<ProviderInfo>
	{
		public RspProviderList() : base(601) { }
	}
	/// <summary>
	/// Payload written by PortfolioInfoTotalStreamer; each of the four nullable decimals can be
	/// absent on its own.
	/// </summary>
	public class PortfolioInfoTotal
	{
		public int UserId { get; set; }
		public UserType UserType { get; set; }
		public int CurrencyId { get; set; }
		public string CurrencyName { get; set; }
		public decimal? Equity { get; set; }
		public decimal? Balance { get; set; }
		public decimal? EquityBaseCCY { get; set; }
		public decimal? BalanceBaseCCY { get; set; }
	}
	/// <summary>
	/// Serializes PortfolioInfoTotal under type id 245 as an int user id, one byte of user type, an
	/// int currency id and a currency name string. Four flagged decimals follow in the order
	/// Equity, Balance, EquityBaseCCY, BalanceBaseCCY.
	/// </summary>
	internal class PortfolioInfoTotalStreamer : BrireTo.ObjectStreamer
	{
		public PortfolioInfoTotalStreamer()
		{
			type = typeof(PortfolioInfoTotal);
			typeId = 245;
		}

		public override object Read(BinaryReader reader, byte version)
		{
			// Object-initializer members are evaluated in textual order, so these reads consume
			// the stream in the same sequence Write produced it; reordering a line shifts every
			// later field.
			return new PortfolioInfoTotal()
			{
				UserId = reader.ReadInt32(),
				UserType = (UserType)reader.ReadByte(),
				CurrencyId = reader.ReadInt32(),
				CurrencyName = reader.ReadString(),
				Equity = readNullableDecimal(ref reader),
				Balance = readNullableDecimal(ref reader),
				EquityBaseCCY = readNullableDecimal(ref reader),
				BalanceBaseCCY = readNullableDecimal(ref reader),
			};
		}

		public override void Write(BinaryWriter writer, object obj)
		{
			PortfolioInfoTotal portfolioInfoTotal = (PortfolioInfoTotal)obj;
			writer.Write(portfolioInfoTotal.UserId);
			// UserType travels as a single byte, so only values from 0 to 255 survive the cast
			// that Read applies.
			writer.Write((byte)portfolioInfoTotal.UserType);
			writer.Write(portfolioInfoTotal.CurrencyId);
			// BinaryWriter.Write(string) rejects null, so a missing name is written as empty and
			// reads back as an empty string.
			writer.Write(portfolioInfoTotal.CurrencyName ?? string.Empty);
			writeNullableDecimal(portfolioInfoTotal.Equity, ref writer);
			writeNullableDecimal(portfolioInfoTotal.Balance, ref writer);
			writeNullableDecimal(portfolioInfoTotal.EquityBaseCCY, ref writer);
			writeNullableDecimal(portfolioInfoTotal.BalanceBaseCCY, ref writer);
		}

		/// <summary>
		/// Reads the presence flag written by writeNullableDecimal; when it is false no decimal
		/// bytes follow, and the next field starts right away.
		/// </summary>
		private static decimal? readNullableDecimal(ref BinaryReader reader)
		{
			if (!reader.ReadBoolean())
				return null;

			return reader.ReadDecimal();
		}

		/// <summary>
		/// Writes one bool flag and then the 16-byte decimal only when a value exists, so null
		/// costs 1 byte and 12.5m costs 17.
		/// </summary>
		private static void writeNullableDecimal(decimal? value, ref BinaryWriter writer)
		{
			if (value.HasValue)
			{
				writer.Write(true);
				writer.Write(value.Value);
			}
			else
				writer.Write(false);
		}
	}


	public class RspPortfolioInfoTotals : ResultArrayAdminResponse<PortfolioInfoTotal>
	{
		public RspPortfolioInfoTotals() : base(212) { }
	}

	public class RspStreamRunningSettings : AdminResponse
	{
		public RspStreamRunningSettings() : base(1101) { }

		public string Xml
		{
			get { return this.GetValue<string>("Xml"); }
			set { SetValue("Xml", value); }
		}
	}

	public class PortfolioTransactionsResult
	{
		public BrireTo.PersistentPortfolio.PortfolioTransaction[] Transactions { get; set; }
	}

	public class PortfolioAccountTransactionsResult
	{
		public BrireTo.PersistentPortfolio.PortfolioAccountTransaction[] Transactions { get; set; }
	}

	/// <summary>
	/// Base for investment link commands; LinkAction is a plain property fixed by the subclass
	/// constructor rather than a keyed value, e.g. CmdRemoveInvestmentLink passes 1003 and Remove.
	/// </summary>
	public class InvestmentLinkCommand : AdminCommand
	{
		protected InvestmentLinkCommand(int commandType, InvestmentLinkAction linkAction) : base(commandType)
		{
			LinkAction = linkAction;
		}
		public InvestmentLinkAction LinkAction { get; private set; }

		public string IMUser
		{
			get { return this.GetValue<string>("IMUser"); }
			set { SetValue("IMUser", value); }
		}

		public string IMAccount
		{
			get { return this.GetValue<string>("IMAccount"); }
			set { SetValue("IMAccount", value); }
		}

		public string InvestmentUser
		{
			get { return this.GetValue<string>("InvestmentUser"); }
			set { SetValue("InvestmentUser", value); }
		}

		public string InvestmentAccount
		{
			get { return this.GetValue<string>("InvestmentAccount"); }
			set { SetValue("InvestmentAccount", value); }
		}
	}

	public class RspInvestmentLink : AdminResponse
	{
		public RspInvestmentLink() : base(1002) { }
	}

	public class RspInvestmentLinks : ResultArrayAdminResponse<string>
	{
		public RspInvestmentLinks() : base(1001) { }
	}

	public class RspInvestmentProgram : AdminResponse
	{
		public RspInvestmentProgram() : base(1006) { }
	}

	public class RspInvestmentPrograms : ResultArrayAdminResponse<string>
	{
		public RspInvestmentPrograms() : base(1005) { }
	}

	public class ExchangeResult
	{
		public bool IsFilled { get; set; }
		public bool IsPartiallyFilled { get; set; }
		public string[] Errors { get; set; }
		public ExchangeReport[] Reports { get; set; }
	}

	public class ExchangeReport
	{
		public DateTime DateTime { get; set; }
		public decimal Withdraw { get; set; }
		public decimal Deposit { get; set; }
		public decimal Fee { get; set; } // added in v1
		public bool InclusiveFees { get; set; } // added in v2
		public string Text { get; set; }
	}

	/// <summary>
	/// Serializes ExchangeResult under type id 240 at version 2; the version handed to Read decides
	/// which optional report fields are present.
	/// </summary>
	internal class ExchangeResultStreamer : BrireTo.ObjectStreamer
	{
		public ExchangeResultStreamer()
		{
			typeId = 240;
			type = typeof(ExchangeResult);
			version = 2;
		}

		/// <summary>
		/// Layout is two bools, an error count and that many strings, then a report count and that
		/// many reports. At version 0 a report is a DateTime.ToBinary value, withdraw, deposit and
		/// text; version 1 inserts Fee after deposit, and version 2 also inserts InclusiveFees. A
		/// version 1 report therefore gets InclusiveFees false without consuming a byte.
		/// </summary>
		public override object Read(BinaryReader reader, byte version)
		{
			var result = new ExchangeResult();

			result.IsFilled = reader.ReadBoolean();
			result.IsPartiallyFilled = reader.ReadBoolean();
			int numErrors = reader.ReadInt32();
			// A negative count raises InvalidDataException before the loop runs; zero simply gives
			// an empty array.
			if (numErrors < 0)
				throw new InvalidDataException("Invalid error count: " + numErrors);
			var errors = new List<string>();

			for (int i = 0; i < numErrors; i++)
			{
				errors.Add(reader.ReadString());
			}
			result.Errors = errors.ToArray();

			int numReports = reader.ReadInt32();
			if (numReports < 0)
				throw new InvalidDataException("Invalid report count: " + numReports);
			var reports = new List<ExchangeReport>();
			for (int i = 0; i < numReports; i++)
			{
				var report = new ExchangeReport();
				// ToBinary/FromBinary keep the DateTime Kind as well as its ticks, so local, UTC
				// and unspecified times come back with the same Kind.
				report.DateTime = DateTime.FromBinary(reader.ReadInt64());
				report.Withdraw = reader.ReadDecimal();
				report.Deposit = reader.ReadDecimal();
				report.Fee = version >= 1 ? reader.ReadDecimal() : 0; // added in v1
				report.InclusiveFees = version >= 2 ? reader.ReadBoolean() : false; // added in v2
				report.Text = reader.ReadString();

				reports.Add(report);
			}
			result.Reports = reports.ToArray();

			return result;
		}

		/// <summary>
		/// Always emits the full version 2 report layout, matching the version set in the
		/// constructor.
		/// </summary>
		public override void Write(BinaryWriter writer, object obj)
		{
			ExchangeResult result = (ExchangeResult)obj;

			writer.Write(result.IsFilled);
			writer.Write(result.IsPartiallyFilled);

			// A null array is written as count 0, so Read returns an empty array where the sender
			// had null.
			if (result.Errors == null)
			{
				writer.Write(0);
			}
			else
			{
				writer.Write(result.Errors.Length);
				Array.ForEach(result.Errors, (error) =>
				{
					writer.Write(error);
				});
			}

			if (result.Reports == null)
			{
				writer.Write(0);
			}
			else
			{
				writer.Write(result.Reports.Length);
				Array.ForEach(result.Reports, (report) =>
				{
					writer.Write(report.DateTime.ToBinary());
					writer.Write(report.Withdraw);
					writer.Write(report.Deposit);
					writer.Write(report.Fee); // added in v1
					writer.Write(report.InclusiveFees); // added in v2
					writer.Write(report.Text ?? string.Empty);
				});
			}
		}
	}

	/// <summary>
	/// Serializes a transaction list under type id 247 as a count followed by each element through
	/// streamerManager, so each transaction uses whatever framing its own streamer defines.
	/// </summary>
	internal class PortfolioAccountTransactionsResultStreamer : BrireTo.ObjectStreamer
	{
		public PortfolioAccountTransactionsResultStreamer()
		{
			typeId = 247;
			type = typeof(PortfolioAccountTransactionsResult);
		}

		public override object Read(BinaryReader reader, byte version)
		{
			// Select is lazy, and ToArray runs it at once, so every element is read in order
			// before Read returns and the reader moves on. Enumerable.Range throws
			// ArgumentOutOfRangeException on a negative count instead of InvalidDataException.
			return new PortfolioAccountTransactionsResult
			{
				Transactions = Enumerable.Range(0, reader.ReadInt32()).Select(_ => (BrireTo.PersistentPortfolio.PortfolioAccountTransaction)streamerManager.Deserialize(reader)).ToArray(),
			};
		}

		public override void Write(BinaryWriter writer, object obj)
		{
			var result = (PortfolioAccountTransactionsResult)obj;
			if (result.Transactions == null)
				writer.Write(0);
			else
			{
				writer.Write(result.Transactions.Length);
				Array.ForEach(result.Transactions, transaction => streamerManager.Serialize(writer, transaction));
			}
		}
	}

	/// <summary>
	/// Same layout as PortfolioAccountTransactionsResultStreamer, under type id 246, for
	/// PortfolioTransaction elements.
	/// </summary>
	internal class PortfolioTransactionsResultStreamer : BrireTo.ObjectStreamer
	{
		public PortfolioTransactionsResultStreamer()
		{
			typeId = 246;
			type = typeof(PortfolioTransactionsResult);
		}

		public override object Read(BinaryReader reader, byte version)
		{
			return new PortfolioTransactionsResult
			{
				Transactions = Enumerable.Range(0, reader.ReadInt32()).Select(_ => (BrireTo.PersistentPortfolio.PortfolioTransaction)streamerManager.Deserialize(reader)).ToArray(),
			};
		}

		public override void Write(BinaryWriter writer, object obj)
		{
			var result = (PortfolioTransactionsResult)obj;
			if (result.Transactions == null)
				writer.Write(0);
			else
			{
				writer.Write(result.Transactions.Length);
				Array.ForEach(result.Transactions, transaction => streamerManager.Serialize(writer, transaction));
			}
		}
	}

	public class RspImportFinancings : ResultAdminResponse<ImportFinancingsResult>
	{
		public RspImportFinancings() : base(902) { }
	}

	public class ImportFinancingsResult
	{
		public int NumTotal { get; set; }
		public int NumAdded { get; set; }
		public int NumUpdated { get; set; }
		public int NumNotUpdated { get; set; }
	}

	/// <summary>
	/// Four ints in fixed order under type id 244 with no version check, so adding a field changes
	/// the layout for both Read and Write.
	/// </summary>
	internal class ImportFinancingsResultStreamer : BrireTo.ObjectStreamer
	{
		public ImportFinancingsResultStreamer()
		{
			typeId = 244;
			type = typeof(ImportFinancingsResult);
		}

		public override object Read(BinaryReader reader, byte version)
		{
			return new ImportFinancingsResult()
			{
				NumTotal = reader.ReadInt32(),
				NumAdded = reader.ReadInt32(),
				NumUpdated = reader.ReadInt32(),
				NumNotUpdated = reader.ReadInt32(),
			};
		}

		public override void Write(BinaryWriter writer, object obj)
		{
			ImportFinancingsResult result = (ImportFinancingsResult)obj;
			writer.Write(result.NumTotal);
			writer.Write(result.NumAdded);
			writer.Write(result.NumUpdated);
			writer.Write(result.NumNotUpdated);
		}
	}

	public class RspCardBalance : ResultAdminResponse<CardBalance>
	{
		public RspCardBalance() : base(701) { }
	}

	public class CardBalance
	{
		public string CardAccount { get; set; }
		public string CardCurrency { get; set; }
		public CardBalanceItem[] Items { get; set; }
	}

	public class CardBalanceItem
	{
		public string Account { get; set; }
		public string Currency { get; set; }
		public decimal Equity { get; set; }
		public decimal ConvertedEquity { get; set; }
	}

	/// <summary>
	/// Serializes CardBalance under type id 241 as two strings and an item count, then two strings
	/// and two decimals per item.
	/// </summary>
	internal class CardBalanceStreamer : BrireTo.ObjectStreamer
	{
		public CardBalanceStreamer()
		{
			typeId = 241;
			type = typeof(CardBalance);
		}

		public override object Read(BinaryReader reader, byte version)
		{
			var result = new CardBalance()
			{
				CardAccount = reader.ReadString(),
				CardCurrency = reader.ReadString(),
			};
			var length = reader.ReadInt32();
			if (length < 0)
				throw new InvalidDataException("Invalid item count: " + length);
			var items = new List<CardBalanceItem>();
			for (var i = 0; i < length; i++)
			{
				var item = new CardBalanceItem()
				{
					Account = reader.ReadString(),
					Currency = reader.ReadString(),
					Equity = reader.ReadDecimal(),
					ConvertedEquity = reader.ReadDecimal(),
				};
				items.Add(item);
			}
			result.Items = items.ToArray();
			return result;
		}

		public override void Write(BinaryWriter writer, object obj)
		{
			var value = (CardBalance)obj;
			writer.Write(value.CardAccount ?? string.Empty);
			writer.Write(value.CardCurrency ?? string.Empty);
			// The header strings are written before this check, so a null Items still yields a
			// complete record with count 0, which Read turns into an empty array.
			if (value.Items == null)
			{
				writer.Write(0);
				return;
			}
			writer.Write(value.Items.Length);
			foreach (var item in value.Items)
			{
				writer.Write(item.Account ?? string.Empty);
				writer.Write(item.Currency ?? string.Empty);
				writer.Write(item.Equity);
				writer.Write(item.ConvertedEquity);
			}
		}
	}

	public class RspCardWithdraw : ResultAdminResponse<CardWithdrawResult>
	{
		public RspCardWithdraw() : base(702) { }
	}

	public class CardWithdrawResult
	{
		public bool IsSuccessful { get; set; }
		public string RejectReasonText { get; set; }
	}

	/// <summary>
	/// Type id 242 holds one bool and one string; a null reject reason comes back as empty.
	/// </summary>
	internal class CardWithdrawResultStreamer : BrireTo.ObjectStreamer
	{
		public CardWithdrawResultStreamer()
		{
			typeId = 242;
			type = typeof(CardWithdrawResult);
		}

		public override object Read(BinaryReader reader, byte version)
		{
			return new CardWithdrawResult()
			{
				IsSuccessful = reader.ReadBoolean(),
				RejectReasonText = reader.ReadString(),
			};
		}

		public override void Write(BinaryWriter writer, object obj)
		{
			var value = (CardWithdrawResult)obj;
			writer.Write(value.IsSuccessful);
			writer.Write(value.RejectReasonText ?? string.Empty);
		}
	}
}
