/*
 * Holds the JSON body of an identity-verification callback as mutable property bags for
 * Newtonsoft.Json to fill. There is no logic or validation, so absent keys leave nulls or false.
 * The root model nests Status, Data, FileUrls and AdditionalData, which leads through UtilityBill
 * to Address. Keys bind by property name, except the two UTILITY_BILL ones.
 */
using System;
using Newtonsoft.Json;

namespace BrireTo.Model.Entities.Registration.Idenfy
{
	public class IdenfyCallbackPayloadModel
	{
		public string ClientId { get; set; }

		public string Platform { get; set; }

		public string PersonScanRef { get; set; }

		public string ScanRef { get; set; }

		public string ExternalRef { get; set; }

		/// <summary>
		/// Raw text rather than this namespace's IdentificationStatus SmartEnum; convert with
		/// IdentificationStatus.FromValue, whose values are upper-case strings such as "APPROVED".
		/// </summary>
		public string IdentificationStatus { get; set; }

		public string IdFirstName { get; set; }

		public string IdLastName { get; set; }

		public string IdNumber { get; set; }

		public string IdType { get; set; }

		/// <summary>
		/// Dates stay strings here and in Data, so no date format is enforced when deserializing.
		/// </summary>
		public string IdDob { get; set; }

		public string IdSex { get; set; }

		public string IdNationality { get; set; }

		public string SuspectionReason { get; set; }

		/// <summary>
		/// A missing key leaves false, the same as an explicit false.
		/// </summary>
		public bool Final { get; set; }

		public Status Status { get; set; }

		public Data Data { get; set; }

		public FileUrls FileUrls { get; set; }

		/// <summary>
		/// Nullable, so an absent or null time stays null rather than zero.
		/// </summary>
		public long? StartTime { get; set; }

		public long? FinishTime { get; set; }

		public string ClientIp { get; set; }

		public string ClientIpCountry { get; set; }

		public AdditionalData AdditionalData { get; set; }
		
		
		public string ManualAddress { get; set; }
		
		public bool ManualAddressMatch { get; set; }
	}

	public class AdditionalData
	{
		/// <summary>
		/// JsonProperty binds the key UTILITY_BILL, which default name matching would not map to
		/// this property because of the underscore.
		/// </summary>
		[JsonProperty("UTILITY_BILL")] public UtilityBill UtilityBill { get; set; }
	}

	public class UtilityBill
	{
		public Address Address { get; set; }
	}

	public class Address
	{
		public string Status { get; set; }

		public string Value { get; set; }
	}

	public class Data
	{
		public string DocFirstName { get; set; }

		public string DocLastName { get; set; }

		public string DocNumber { get; set; }

		public string DocPersonalCode { get; set; }

		public string DocExpiry { get; set; }

		public string DocDob { get; set; }

		public string DocDateOfIssue { get; set; }

		public string DocType { get; set; }

		public string DocSex { get; set; }

		public string DocNationality { get; set; }

		public string DocIssuingCountry { get; set; }

		public string BirthPlace { get; set; }

		public string Authority { get; set; }

		public string Address { get; set; }

		public string MothersMaidenName { get; set; }

		public string DriverLicenseCategory { get; set; }

		public bool ManuallyDataChanged { get; set; }

		public string FullName { get; set; }

		public string OrgFirstName { get; set; }

		public string OrgLastName { get; set; }

		public string OrgNationality { get; set; }

		public string OrgBirthPlace { get; set; }

		public string OrgAuthority { get; set; }

		public string OrgAddress { get; set; }

		public string SelectedCountry { get; set; }

		public string AgeEstimate { get; set; }

		public string ClientIpProxyRiskLevel { get; set; }
	}

	public class FileUrls
	{
		public string Face { get; set; }

		public string Front { get; set; }

		[JsonProperty("UTILITY_BILL")] public string UtilityBill { get; set; }
	}

	public class Files
	{
		public Document[] Face { get; set; }

		public Document[] Documents { get; set; }

		public Text Text { get; set; }
	}

	public class Document
	{
		public Uri Url { get; set; }
	}

	public class Text
	{
		public Uri Url { get; set; }
	}

	public class Status
	{
		public string Overall { get; set; }

		public string AutoDocument { get; set; }

		/// <summary>
		/// Declared as object, so Newtonsoft stores a scalar as a primitive and an object or array
		/// as a JToken, which callers must inspect.
		/// </summary>
		public object AutoFace { get; set; }

		public string ManualDocument { get; set; }

		public string ManualFace { get; set; }

		public string AdditionalSteps { get; set; }
	}
}
