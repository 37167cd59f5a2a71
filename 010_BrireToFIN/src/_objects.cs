/*
 * Declares the record shapes for five kinds of financial statement rows: a normalized balance
 * sheet and cash flow, and an as-reported income statement, balance sheet and cash flow. Each is a
 * plain struct of public fields, and each field carries a FundamentalField attribute with an
 * integer id. None of the structs has a method or constructor, so the file defines data layout
 * only and holds no shared state. No field is assigned anywhere in this file, and every field is
 * either a nullable value type or a string, so a new or default instance reads null in every field
 * rather than zero or DateTime.MinValue. Several ids appear on more than one struct, on fields
 * with matching or near-matching names, so an id is not always unique to one struct.
 */
using System;

namespace BrireTo.FIN {
	#region Financial Statement Objects

	/// <summary>
	/// Normalized balance sheet row. After the six header fields it shares with the cash flow
	/// struct (ids 102 to 107), its figures take the contiguous ids 136 to 174 in declaration
	/// order. The two link fields at the end carry 134 and 135, which are lower than those figures,
	/// so the order of ids does not follow the order of declaration.
	/// </summary>
	struct RspFinancialStatementBalanceSheet {
		#pragma warning disable CS0649
		/// <summary>
		/// Ids 102, 103 and 107 (date, symbol and period) appear with the same numbers on all five
		/// structs in this file. Ids 104 to 106 appear only on the two normalized structs.
		/// </summary>
		[FundamentalField(102)]
		public DateTime? date;
		[FundamentalField(103)]
		public string symbol;
		[FundamentalField(104)]
		public string reportedCurrency;
		/// <summary>
		/// The name is kept as spelled. The cash flow struct uses id 105 on its field of the same
		/// name.
		/// </summary>
		[FundamentalField(105)]
		public DateTime? fillingDate;
		[FundamentalField(106)]
		public DateTime? acceptedDate;
		[FundamentalField(107)]
		public string period;
		/// <summary>
		/// Monetary figures are decimal? so that a missing figure reads null rather than 0m. A zero
		/// found in any of these fields was therefore set and is not the default.
		/// </summary>
		[FundamentalField(136)]
		public decimal? cashAndCashEquivalents;
		[FundamentalField(137)]
		public decimal? shortTermInvestments;
		/// <summary>
		/// This combined figure is stored as its own field next to its two parts above. Nothing in
		/// the struct computes it or checks that it equals their sum, so any of the three can be
		/// null on its own.
		/// </summary>
		[FundamentalField(138)]
		public decimal? cashAndShortTermInvestments;
		[FundamentalField(139)]
		public decimal? netReceivables;
		[FundamentalField(140)]
		public decimal? inventory;
		[FundamentalField(141)]
		public decimal? otherCurrentAssets;
		[FundamentalField(142)]
		public decimal? totalCurrentAssets;
		[FundamentalField(143)]
		public decimal? propertyPlantEquipmentNet;
		[FundamentalField(144)]
		public decimal? goodwill;
		[FundamentalField(145)]
		public decimal? intangibleAssets;
		[FundamentalField(146)]
		public decimal? goodwillAndIntangibleAssets;
		[FundamentalField(147)]
		public decimal? longTermInvestments;
		[FundamentalField(148)]
		public decimal? taxAssets;
		[FundamentalField(149)]
		public decimal? otherNonCurrentAssets;
		[FundamentalField(150)]
		public decimal? totalNonCurrentAssets;
		[FundamentalField(151)]
		public decimal? otherAssets;
		/// <summary>
		/// The total is stored, not derived. For example, totalCurrentAssets of 100 and
		/// totalNonCurrentAssets of 250 leave this field null, or at whatever value it was given,
		/// rather than 350.
		/// </summary>
		[FundamentalField(152)]
		public decimal? totalAssets;
		[FundamentalField(153)]
		public decimal? accountPayables;
		[FundamentalField(154)]
		public decimal? shortTermDebt;
		[FundamentalField(155)]
		public decimal? taxPayables;
		[FundamentalField(156)]
		public decimal? deferredRevenue;
		[FundamentalField(157)]
		public decimal? otherCurrentLiabilities;
		[FundamentalField(158)]
		public decimal? totalCurrentLiabilities;
		[FundamentalField(159)]
		public decimal? longTermDebt;
		[FundamentalField(160)]
		public decimal? deferredRevenueNonCurrent;
		[FundamentalField(161)]
		public decimal? deferredTaxLiabilitiesNonCurrent;
		[FundamentalField(162)]
		public decimal? otherNonCurrentLiabilities;
		[FundamentalField(163)]
		public decimal? totalNonCurrentLiabilities;
		[FundamentalField(164)]
		public decimal? otherLiabilities;
		/// <summary>
		/// As with the asset totals, the struct does not relate this to totalCurrentLiabilities or
		/// totalNonCurrentLiabilities, so a mismatch between them is held as given.
		/// </summary>
		[FundamentalField(165)]
		public decimal? totalLiabilities;
		[FundamentalField(166)]
		public decimal? commonStock;
		[FundamentalField(167)]
		public decimal? retainedEarnings;
		[FundamentalField(168)]
		public decimal? accumulatedOtherComprehensiveIncomeLoss;
		[FundamentalField(169)]
		public decimal? othertotalStockholdersEquity;
		[FundamentalField(170)]
		public decimal? totalStockholdersEquity;
		/// <summary>
		/// This field is independent of totalLiabilities and totalStockholdersEquity. Nothing here
		/// enforces that it equals their sum.
		/// </summary>
		[FundamentalField(171)]
		public decimal? totalLiabilitiesAndStockholdersEquity;
		[FundamentalField(172)]
		public decimal? totalInvestments;
		[FundamentalField(173)]
		public decimal? totalDebt;
		/// <summary>
		/// netDebt is held as a separate field. It is not computed from totalDebt and
		/// cashAndCashEquivalents, so all three can disagree or be null independently.
		/// </summary>
		[FundamentalField(174)]
		public decimal? netDebt;
		/// <summary>
		/// link and finalLink, with ids 134 and 135, close both normalized structs as the same
		/// pair. Apart from the header strings, they are the only string fields in the file.
		/// </summary>
		[FundamentalField(134)]
		public string link;
		[FundamentalField(135)]
		public string finalLink;
		#pragma warning restore CS0649
	}
	/// <summary>
	/// Normalized cash flow row with the same six header fields and link pair as the balance sheet
	/// struct. Most of its figures run from 175 to 201. It also uses three ids from outside that
	/// range: 128 and 119 for net income and depreciation, which no other struct here carries, and
	/// 140 for inventory, which the balance sheet struct uses as well.
	/// </summary>
	struct RspFinancialStatementCashFlow {
		#pragma warning disable CS0649
		[FundamentalField(102)]
		public DateTime? date;
		[FundamentalField(103)]
		public string symbol;
		[FundamentalField(104)]
		public string reportedCurrency;
		[FundamentalField(105)]
		public DateTime? fillingDate;
		[FundamentalField(106)]
		public DateTime? acceptedDate;
		[FundamentalField(107)]
		public string period;
		/// <summary>
		/// These two fields are declared before the 175 range but carry ids 128 and 119. Sorting
		/// the fields by id would place depreciation before net income and both before the link
		/// pair at 134 and 135.
		/// </summary>
		[FundamentalField(128)]
		public decimal? netIncome;
		[FundamentalField(119)]
		public decimal? depreciationAndAmortization;
		[FundamentalField(175)]
		public decimal? deferredIncomeTax;
		[FundamentalField(176)]
		public decimal? stockBasedCompensation;
		[FundamentalField(177)]
		public decimal? changeInWorkingCapital;
		[FundamentalField(178)]
		public decimal? accountsReceivables;
		/// <summary>
		/// This field has the same name and id 140 as the balance sheet's inventory field, so id
		/// 140 is not unique to one struct in this file.
		/// </summary>
		[FundamentalField(140)]
		public decimal? inventory;
		[FundamentalField(179)]
		public decimal? accountsPayables;
		[FundamentalField(180)]
		public decimal? otherWorkingCapital;
		[FundamentalField(181)]
		public decimal? otherNonCashItems;
		/// <summary>
		/// This operating total is stored apart from operatingCashFlow further down, which has its
		/// own id 199. Nothing here requires the two to match.
		/// </summary>
		[FundamentalField(182)]
		public decimal? netCashProvidedByOperatingActivities;
		[FundamentalField(183)]
		public decimal? investmentsInPropertyPlantAndEquipment;
		[FundamentalField(184)]
		public decimal? acquisitionsNet;
		[FundamentalField(185)]
		public decimal? purchasesOfInvestments;
		[FundamentalField(186)]
		public decimal? salesMaturitiesOfInvestments;
		[FundamentalField(187)]
		public decimal? otherInvestingActivites;
		[FundamentalField(188)]
		public decimal? netCashUsedForInvestingActivites;
		[FundamentalField(189)]
		public decimal? debtRepayment;
		[FundamentalField(190)]
		public decimal? commonStockIssued;
		[FundamentalField(191)]
		public decimal? commonStockRepurchased;
		[FundamentalField(192)]
		public decimal? dividendsPaid;
		[FundamentalField(193)]
		public decimal? otherFinancingActivites;
		[FundamentalField(194)]
		public decimal? netCashUsedProvidedByFinancingActivities;
		[FundamentalField(195)]
		public decimal? effectOfForexChangesOnCash;
		/// <summary>
		/// The struct does not link netChangeInCash to the beginning and ending cash fields below.
		/// For example, a beginning value of 40 and an ending value of 55 still leave this field
		/// null unless it was set to 15.
		/// </summary>
		[FundamentalField(196)]
		public decimal? netChangeInCash;
		[FundamentalField(197)]
		public decimal? cashAtEndOfPeriod;
		[FundamentalField(198)]
		public decimal? cashAtBeginningOfPeriod;
		[FundamentalField(199)]
		public decimal? operatingCashFlow;
		[FundamentalField(200)]
		public decimal? capitalExpenditure;
		/// <summary>
		/// freeCashFlow is stored, not derived. An operatingCashFlow of 500 and a
		/// capitalExpenditure of -120 do not fill it in with 380.
		/// </summary>
		[FundamentalField(201)]
		public decimal? freeCashFlow;
		[FundamentalField(134)]
		public string link;
		[FundamentalField(135)]
		public string finalLink;
		#pragma warning restore CS0649
	}

	#endregion

	#region Financial Statement "As Reported" Objects

	/// <summary>
	/// As-reported income row. It has only the three header fields shared by every struct, followed
	/// by figures with lowercase run-together names. Most ids fall between 294 and 350. grossprofit
	/// uses 110 and operatingexpenses uses 116, ids no other struct here carries. netincomeloss
	/// (295), commonstocksharesoutstanding (333) and stockholdersequity (339) recur in the other
	/// as-reported structs.
	/// </summary>
	struct RspFinancialStatementAsReportedIncome {
		#pragma warning disable CS0649
		[FundamentalField(102)]
		public DateTime? date;
		[FundamentalField(103)]
		public string symbol;
		/// <summary>
		/// The as-reported structs have no reportedCurrency, fillingDate, acceptedDate or link
		/// fields. Those exist only on the normalized pair.
		/// </summary>
		[FundamentalField(107)]
		public string period;
		[FundamentalField(294)]
		public decimal? costofgoodsandservicessold;
		[FundamentalField(295)]
		public decimal? netincomeloss;
		[FundamentalField(296)]
		public decimal? researchanddevelopmentexpense;
		/// <summary>
		/// grossprofit takes id 110, well below the 294 to 350 range of its neighbours, and no
		/// other struct in this file uses 110.
		/// </summary>
		[FundamentalField(110)]
		public decimal? grossprofit;
		[FundamentalField(297)]
		public decimal? othercomprehensiveincomelossreclassificationadjustmentfromaociforsaleofsecuritiesnetoftax;
		[FundamentalField(298)]
		public decimal? othercomprehensiveincomelossavailableforsalesecuritiesadjustmentnetoftax;
		[FundamentalField(299)]
		public decimal? othercomprehensiveincomelossderivativeinstrumentgainlossbeforereclassificationaftertax;
		[FundamentalField(300)]
		public decimal? othercomprehensiveincomelossforeigncurrencytransactionandtranslationadjustmentnetoftax;
		/// <summary>
		/// Share counts, per-share amounts and currency figures all use decimal?, so the field type
		/// does not tell a count from an amount or a ratio. Only the field name shows which one a
		/// value is.
		/// </summary>
		[FundamentalField(301)]
		public decimal? weightedaveragenumberofdilutedsharesoutstanding;
		[FundamentalField(302)]
		public decimal? weightedaveragenumberofsharesoutstandingbasic;
		[FundamentalField(303)]
		public decimal? operatingincomeloss;
		[FundamentalField(304)]
		public decimal? othercomprehensiveincomeunrealizedholdinggainlossonsecuritiesarisingduringperiodnetoftax;
		[FundamentalField(305)]
		public decimal? incomelossfromcontinuingoperationsbeforeincometaxesextraordinaryitemsnoncontrollinginterest;
		[FundamentalField(306)]
		public decimal? earningspersharebasic;
		[FundamentalField(307)]
		public decimal? incometaxexpensebenefit;
		[FundamentalField(308)]
		public decimal? othercomprehensiveincomelosscashflowhedgegainlossreclassificationaftertax;
		[FundamentalField(309)]
		public decimal? revenuefromcontractwithcustomerexcludingassessedtax;
		[FundamentalField(310)]
		public decimal? nonoperatingincomeexpense;
		/// <summary>
		/// operatingexpenses takes id 116, which, like 110, sits outside this struct's main range
		/// and appears nowhere else in the file.
		/// </summary>
		[FundamentalField(116)]
		public decimal? operatingexpenses;
		[FundamentalField(311)]
		public decimal? earningspersharediluted;
		[FundamentalField(312)]
		public decimal? othercomprehensiveincomelossderivativeinstrumentgainlossafterreclassificationandtax;
		[FundamentalField(313)]
		public decimal? sellinggeneralandadministrativeexpense;
		[FundamentalField(314)]
		public decimal? othercomprehensiveincomelossnetoftaxportionattributabletoparent;
		[FundamentalField(315)]
		public decimal? comprehensiveincomenetoftax;
		[FundamentalField(316)]
		public decimal? othercomprehensiveincomelossderivativesqualifyingashedgesnetoftax;
		[FundamentalField(317)]
		public decimal? othercomprehensiveincomeunrealizedgainlossonderivativesarisingduringperiodnetoftax;
		[FundamentalField(318)]
		public decimal? othercomprehensiveincomelossreclassificationadjustmentfromaocionderivativesnetoftax;
		[FundamentalField(319)]
		public decimal? othercomprehensiveincomelossforeigncurrencytranslationadjustmenttax;
		[FundamentalField(320)]
		public decimal? othercomprehensiveincomeunrealizedholdinggainlossonsecuritiesarisingduringperiodtax;
		[FundamentalField(321)]
		public decimal? othercomprehensiveincomelossreclassificationadjustmentfromaocionderivativestax;
		[FundamentalField(322)]
		public decimal? othercomprehensiveincomeunrealizedgainlossonderivativesarisingduringperiodtax;
		[FundamentalField(323)]
		public decimal? othercomprehensiveincomelossreclassificationadjustmentfromaociforsaleofsecuritiestax;
		[FundamentalField(324)]
		public decimal? revenues;
		[FundamentalField(325)]
		public decimal? commonstockdividendspersharedeclared;
		[FundamentalField(326)]
		public decimal? salesrevenuenet;
		[FundamentalField(327)]
		public decimal? othercomprehensiveincomelossnetoftax;
		/// <summary>
		/// Fields ending in member, and the share and equity fields that follow, are declared on
		/// this income struct like any other figure. The struct gives them no special handling.
		/// </summary>
		[FundamentalField(328)]
		public decimal? accumulatedothercomprehensiveincomemember;
		[FundamentalField(329)]
		public decimal? stockissuedduringperiodvaluesharebasedcompensationnetofshareswithheldfortaxes;
		[FundamentalField(330)]
		public decimal? adjustmentstoadditionalpaidincapitalsharebasedcompensationrequisiteserviceperiodrecognitionvalue;
		[FundamentalField(331)]
		public decimal? stockrepurchasedandretiredduringperiodshares;
		[FundamentalField(332)]
		public decimal? dividendsanddividendequivalentsdeclaredoncommonstockandrestrictedstockunits;
		/// <summary>
		/// Id 333 is also used for the field of the same name in the as-reported balance sheet
		/// struct.
		/// </summary>
		[FundamentalField(333)]
		public decimal? commonstocksharesoutstanding;
		[FundamentalField(334)]
		public decimal? commonstockincludingadditionalpaidincapitalmember;
		[FundamentalField(335)]
		public decimal? sharesofstockissuedduringperiodsharebasedcompensationnetofshareswithheldfortaxes;
		[FundamentalField(336)]
		public decimal? stockrepurchasedandretiredduringperiodvalue;
		[FundamentalField(337)]
		public decimal? adjustmentstoadditionalpaidincapitaltaxeffectfromsharebasedcompensationincludingtransferpricing;
		[FundamentalField(338)]
		public decimal? retainedearningsmember;
		/// <summary>
		/// Id 339 is also used for the field of the same name in the as-reported balance sheet
		/// struct.
		/// </summary>
		[FundamentalField(339)]
		public decimal? stockholdersequity;
		[FundamentalField(340)]
		public decimal? treasurystocksharesacquired;
		[FundamentalField(341)]
		public decimal? treasurystockvalueacquiredcostmethod;
		[FundamentalField(342)]
		public decimal? commonstockmember;
		[FundamentalField(343)]
		public decimal? incomelossfromcontinuingoperationsbeforeincometaxesminorityinterestandincomelossfromequitymethodinvestments;
		[FundamentalField(344)]
		public decimal? othercomprehensiveincomeavailableforsalesecuritiesadjustmentnetoftaxperiodincreasedecrease;
		[FundamentalField(345)]
		public decimal? othercomprehensiveincomederivativesqualifyingashedgesnetoftaxperiodincreasedecrease;
		[FundamentalField(346)]
		public decimal? othercomprehensiveincomeforeigncurrencytransactionandtranslationadjustmentnetoftaxperiodincreasedecrease;
		[FundamentalField(347)]
		public decimal? adjustmentstoadditionalpaidincapitaltaxeffectfromsharebasedcompensation;
		[FundamentalField(348)]
		public decimal? othercomprehensiveincomelossderivativeinstrumentgainlossreclassificationaftertax;
		[FundamentalField(349)]
		public decimal? othercomprehensiveincomelossreclassificationadjustmentonderivativesincludedinnetincomenetoftax;
		[FundamentalField(350)]
		public decimal? adjustmentforgainlossoninvestmentsincludedinnetincomenetoftax;
		#pragma warning restore CS0649
	}
	/// <summary>
	/// As-reported balance sheet row. Its own ids run from 351 to 392, and 355 is also used by the
	/// as-reported cash flow struct. It takes five ids from elsewhere: 333 and 339 from the
	/// as-reported income struct, and 160, 144 and 159, which match deferredRevenueNonCurrent,
	/// goodwill and longTermDebt in the normalized balance sheet.
	/// </summary>
	struct RspFinancialStatementAsReportedBalanceSheet {
		#pragma warning disable CS0649
		[FundamentalField(102)]
		public DateTime? date;
		[FundamentalField(103)]
		public string symbol;
		[FundamentalField(107)]
		public string period;
		[FundamentalField(351)]
		public decimal? liabilitiesandstockholdersequity;
		[FundamentalField(352)]
		public decimal? liabilities;
		[FundamentalField(353)]
		public decimal? liabilitiescurrent;
		[FundamentalField(354)]
		public decimal? commonstocksharesauthorized;
		/// <summary>
		/// Id 355 is repeated on the field of the same name in the as-reported cash flow struct.
		/// </summary>
		[FundamentalField(355)]
		public decimal? cashandcashequivalentsatcarryingvalue;
		[FundamentalField(356)]
		public decimal? retainedearningsaccumulateddeficit;
		[FundamentalField(357)]
		public decimal? liabilitiesnoncurrent;
		[FundamentalField(358)]
		public decimal? propertyplantandequipmentnet;
		[FundamentalField(359)]
		public decimal? commonstocksincludingadditionalpaidincapital;
		[FundamentalField(360)]
		public decimal? commercialpaper;
		[FundamentalField(361)]
		public decimal? longtermdebtcurrent;
		/// <summary>
		/// This field is declared here with id 333, between 361 and 362, so declaration order and
		/// id order differ in this struct.
		/// </summary>
		[FundamentalField(333)]
		public decimal? commonstocksharesoutstanding;
		[FundamentalField(362)]
		public decimal? otherliabilitiesnoncurrent;
		[FundamentalField(363)]
		public decimal? otherliabilitiescurrent;
		[FundamentalField(364)]
		public decimal? assetscurrent;
		[FundamentalField(365)]
		public decimal? longtermdebtnoncurrent;
		[FundamentalField(366)]
		public decimal? contractwithcustomerliabilitycurrent;
		[FundamentalField(367)]
		public decimal? nontradereceivablescurrent;
		[FundamentalField(368)]
		public decimal? commonstocksharesissued;
		/// <summary>
		/// Id 339 is shared with stockholdersequity in the as-reported income struct.
		/// </summary>
		[FundamentalField(339)]
		public decimal? stockholdersequity;
		[FundamentalField(369)]
		public decimal? accountsreceivablenetcurrent;
		[FundamentalField(370)]
		public decimal? accountspayablecurrent;
		[FundamentalField(371)]
		public decimal? assets;
		[FundamentalField(372)]
		public decimal? marketablesecuritiescurrent;
		[FundamentalField(373)]
		public decimal? assetsnoncurrent;
		[FundamentalField(374)]
		public decimal? otherassetscurrent;
		[FundamentalField(375)]
		public decimal? otherassetsnoncurrent;
		[FundamentalField(376)]
		public decimal? inventorynet;
		[FundamentalField(377)]
		public decimal? marketablesecuritiesnoncurrent;
		[FundamentalField(378)]
		public decimal? accumulatedothercomprehensiveincomelossnetoftax;
		[FundamentalField(379)]
		public decimal? othershorttermborrowings;
		[FundamentalField(380)]
		public decimal? deferredrevenuecurrent;
		[FundamentalField(381)]
		public decimal? availableforsalesecuritiescurrent;
		/// <summary>
		/// This is the same id, 160, as deferredRevenueNonCurrent in the normalized balance sheet,
		/// whose name differs from this one only in letter case.
		/// </summary>
		[FundamentalField(160)]
		public decimal? deferredrevenuenoncurrent;
		[FundamentalField(382)]
		public decimal? availableforsalesecuritiesnoncurrent;
		[FundamentalField(383)]
		public decimal? accruedliabilitiescurrent;
		[FundamentalField(384)]
		public decimal? allowancefordoubtfulaccountsreceivablecurrent;
		[FundamentalField(385)]
		public decimal? intangibleassetsnetexcludinggoodwill;
		/// <summary>
		/// Id 144 also tags goodwill in the normalized balance sheet.
		/// </summary>
		[FundamentalField(144)]
		public decimal? goodwill;
		[FundamentalField(386)]
		public decimal? deferredtaxassetsliabilitiesnetcurrent;
		/// <summary>
		/// Id 159 also tags longTermDebt in the normalized balance sheet, whose name differs from
		/// this one only in letter case.
		/// </summary>
		[FundamentalField(159)]
		public decimal? longtermdebt;
		[FundamentalField(387)]
		public decimal? deferredtaxassetsnetcurrent;
		/// <summary>
		/// commonstockvalue and commonstocknoparvalue below have separate ids, 388 and 390, so both
		/// can be present or null independently.
		/// </summary>
		[FundamentalField(388)]
		public decimal? commonstockvalue;
		[FundamentalField(389)]
		public decimal? propertyplantandequipmentandcapitalizedsoftwarenet;
		[FundamentalField(390)]
		public decimal? commonstocknoparvalue;
		[FundamentalField(391)]
		public decimal? availableforsalesecuritiesdebtsecuritiesnoncurrent;
		[FundamentalField(392)]
		public decimal? availableforsalesecuritiesdebtsecuritiescurrent;
		#pragma warning restore CS0649
	}
	/// <summary>
	/// As-reported cash flow row. Its ids run from 393 to 445, with two exceptions: netincomeloss
	/// at 295, shared with the as-reported income struct, and cashandcashequivalentsatcarryingvalue
	/// at 355, shared with the as-reported balance sheet struct.
	/// </summary>
	struct RspFinancialStatementAsReportedCashFlow {
		#pragma warning disable CS0649
		[FundamentalField(102)]
		public DateTime? date;
		[FundamentalField(103)]
		public string symbol;
		[FundamentalField(107)]
		public string period;
		[FundamentalField(393)]
		public decimal? paymentsforrepurchaseofcommonstock;
		[FundamentalField(394)]
		public decimal? sharebasedcompensation;
		/// <summary>
		/// Id 295 is declared here between 394 and 395, so, as in the other structs, the order of
		/// ids does not follow the order of declaration.
		/// </summary>
		[FundamentalField(295)]
		public decimal? netincomeloss;
		[FundamentalField(395)]
		public decimal? increasedecreaseinaccountspayable;
		[FundamentalField(396)]
		public decimal? proceedsfrompaymentsforotherfinancingactivities;
		[FundamentalField(397)]
		public decimal? paymentsrelatedtotaxwithholdingforsharebasedcompensation;
		[FundamentalField(398)]
		public decimal? cashcashequivalentsrestrictedcashandrestrictedcashequivalents;
		[FundamentalField(399)]
		public decimal? othernoncashincomeexpense;
		[FundamentalField(400)]
		public decimal? paymentstoacquirebusinessesnetofcashacquired;
		[FundamentalField(401)]
		public decimal? increasedecreaseinotherreceivables;
		[FundamentalField(402)]
		public decimal? deferredincometaxexpensebenefit;
		[FundamentalField(403)]
		public decimal? increasedecreaseinotheroperatingliabilities;
		/// <summary>
		/// This period change includes restricted cash and has id 404. It is stored apart from
		/// cashandcashequivalentsperiodincreasedecrease at 428, and nothing here relates the two.
		/// </summary>
		[FundamentalField(404)]
		public decimal? cashcashequivalentsrestrictedcashandrestrictedcashequivalentsperiodincreasedecreaseincludingexchangerateeffect;
		/// <summary>
		/// The operating, investing and financing totals each have a second field for continuing
		/// operations, with ids 438, 437 and 439. The struct keeps the two versions separate and
		/// does not require them to match.
		/// </summary>
		[FundamentalField(405)]
		public decimal? netcashprovidedbyusedinoperatingactivities;
		[FundamentalField(406)]
		public decimal? proceedsfromsaleofavailableforsalesecuritiesdebt;
		[FundamentalField(407)]
		public decimal? repaymentsoflongtermdebt;
		[FundamentalField(408)]
		public decimal? incometaxespaidnet;
		[FundamentalField(409)]
		public decimal? proceedsfromissuanceoflongtermdebt;
		[FundamentalField(410)]
		public decimal? netcashprovidedbyusedininvestingactivities;
		[FundamentalField(411)]
		public decimal? increasedecreaseincontractwithcustomerliability;
		[FundamentalField(412)]
		public decimal? interestpaidnet;
		[FundamentalField(413)]
		public decimal? netcashprovidedbyusedinfinancingactivities;
		[FundamentalField(414)]
		public decimal? proceedsfromrepaymentsofcommercialpaper;
		[FundamentalField(415)]
		public decimal? paymentstoacquireavailableforsalesecuritiesdebt;
		[FundamentalField(416)]
		public decimal? paymentstoacquirepropertyplantandequipment;
		[FundamentalField(417)]
		public decimal? paymentsforproceedsfromotherinvestingactivities;
		[FundamentalField(418)]
		public decimal? paymentsofdividends;
		[FundamentalField(419)]
		public decimal? increasedecreaseininventories;
		[FundamentalField(420)]
		public decimal? increasedecreaseinaccountsreceivable;
		[FundamentalField(421)]
		public decimal? proceedsfromissuanceofcommonstock;
		[FundamentalField(422)]
		public decimal? depreciationdepletionandamortization;
		[FundamentalField(423)]
		public decimal? proceedsfrommaturitiesprepaymentsandcallsofavailableforsalesecurities;
		[FundamentalField(424)]
		public decimal? increasedecreaseinotheroperatingassets;
		[FundamentalField(425)]
		public decimal? paymentstoacquireotherinvestments;
		[FundamentalField(426)]
		public decimal? proceedsfromsaleandmaturityofotherinvestments;
		[FundamentalField(427)]
		public decimal? proceedsfromothershorttermdebt;
		/// <summary>
		/// This field shares id 355 with the as-reported balance sheet field of the same name.
		/// </summary>
		[FundamentalField(355)]
		public decimal? cashandcashequivalentsatcarryingvalue;
		[FundamentalField(428)]
		public decimal? cashandcashequivalentsperiodincreasedecrease;
		[FundamentalField(429)]
		public decimal? paymentstoacquireavailableforsalesecurities;
		[FundamentalField(430)]
		public decimal? proceedsfromsaleofavailableforsalesecurities;
		[FundamentalField(431)]
		public decimal? increasedecreaseindeferredrevenue;
		[FundamentalField(432)]
		public decimal? depreciationamortizationandaccretionnet;
		/// <summary>
		/// interestpaid (433) and interestpaidnet (412) are distinct fields. Either one, both or
		/// neither can be set.
		/// </summary>
		[FundamentalField(433)]
		public decimal? interestpaid;
		[FundamentalField(434)]
		public decimal? paymentstoacquireintangibleassets;
		[FundamentalField(435)]
		public decimal? excesstaxbenefitfromsharebasedcompensationfinancingactivities;
		[FundamentalField(436)]
		public decimal? paymentsofdividendsanddividendequivalentsoncommonstockandrestrictedstockunits;
		[FundamentalField(437)]
		public decimal? netcashprovidedbyusedininvestingactivitiescontinuingoperations;
		[FundamentalField(438)]
		public decimal? netcashprovidedbyusedinoperatingactivitiescontinuingoperations;
		[FundamentalField(439)]
		public decimal? netcashprovidedbyusedinfinancingactivitiescontinuingoperations;
		[FundamentalField(440)]
		public decimal? increasedecreaseinnontradereceivables;
		[FundamentalField(441)]
		public decimal? paymentstoacquireproductiveassets;
		[FundamentalField(442)]
		public decimal? employeeservicesharebasedcompensationcashusedtopaytaxesforequitynetsharesettlement;
		[FundamentalField(443)]
		public decimal? employeeservicesharebasedcompensationcashfloweffectcashusedtosettleawards;
		[FundamentalField(444)]
		public decimal? increasedecreaseothercurrentassets;
		/// <summary>
		/// This is the last field in the file, and its id, 445, is the highest id used anywhere in
		/// the file.
		/// </summary>
		[FundamentalField(445)]
		public decimal? gainlossonsaleofpropertyplantequipment;
		#pragma warning restore CS0649
	}
	#endregion
}
