/*
 * Declares one wide record for a single report row per symbol and date, with every field tagged
 * with a FundamentalField id. A text header block comes first, followed by numeric groups for
 * positions, change_in, pct_of, traders and conc. After the header, the ids rise by one per field
 * from 634 to 752 in declaration order, so a field's place in its group fixes its id. Most groups
 * repeat the same long/short layout for an _all, an _old or _ol, and an _other suffix. Numbers are
 * nullable decimals and codes stay strings, so a missing value reads as null.
 */
using BrireTo.EL2.Package;
using BrireTo.EL2.Time;

namespace BrireTo.FIN
{

	/// <summary>
	/// Ids 103 and 102 for symbol and date match those in the other response records.
	/// </summary>
	internal struct RspCOTReport
	{
        [FundamentalField(103)]
		public string symbol;

        [FundamentalField(102)]
		public System.DateTime? date;

        /// <summary>
        /// short_name takes 627 and sector takes 614, which lies outside the header run. The
        /// remaining header fields follow at 628 to 633.
        /// </summary>
        [FundamentalField(627)]
		public string short_name;

        [FundamentalField(614)]
		public string sector;

        [FundamentalField(628)]
		public string market_and_exchange_names;

        /// <summary>
        /// This is kept as a string next to the typed date field, so its text is passed on as
        /// received, with no parsing and no check against date.
        /// </summary>
        [FundamentalField(629)]
		public string as_of_date_in_form_yymmdd;

        /// <summary>
        /// The four code fields are strings, so a code sent as text keeps any leading zeros or
        /// letters unchanged.
        /// </summary>
        [FundamentalField(630)]
		public string cftc_contract_market_code;

        [FundamentalField(631)]
		public string cftc_market_code;

        [FundamentalField(632)]
		public string cftc_region_code;

        [FundamentalField(633)]
		public string cftc_commodity_code;

        /// <summary>
        /// The ten _all position fields run from 634 to 643 in this order: open interest, noncomm
        /// long, short and spread, comm long and short, tot_rept long and short, and nonrept long
        /// and short.
        /// </summary>
        [FundamentalField(634)]
		public decimal? open_interest_all;

        [FundamentalField(635)]
		public decimal? noncomm_positions_long_all;

        [FundamentalField(636)]
		public decimal? noncomm_positions_short_all;

        [FundamentalField(637)]
		public decimal? noncomm_postions_spread_all;

        [FundamentalField(638)]
		public decimal? comm_positions_long_all;

        [FundamentalField(639)]
		public decimal? comm_positions_short_all;

        [FundamentalField(640)]
		public decimal? tot_rept_positions_long_all;

        [FundamentalField(641)]
		public decimal? tot_rept_positions_short_all;

        [FundamentalField(642)]
		public decimal? nonrept_positions_long_all;

        [FundamentalField(643)]
		public decimal? nonrept_positions_short_all;

        /// <summary>
        /// The _old block repeats the _all layout ten ids higher, at 644 to 653. For example,
        /// noncomm_positions_long_old is 645, against 635 for the _all field.
        /// </summary>
        [FundamentalField(644)]
		public decimal? open_interest_old;

        [FundamentalField(645)]
		public decimal? noncomm_positions_long_old;

        [FundamentalField(646)]
		public decimal? noncomm_positions_short_old;

        [FundamentalField(647)]
		public decimal? noncomm_positions_spread_old;

        [FundamentalField(648)]
		public decimal? comm_positions_long_old;

        [FundamentalField(649)]
		public decimal? comm_positions_short_old;

        [FundamentalField(650)]
		public decimal? tot_rept_positions_long_old;

        [FundamentalField(651)]
		public decimal? tot_rept_positions_short_old;

        [FundamentalField(652)]
		public decimal? nonrept_positions_long_old;

        [FundamentalField(653)]
		public decimal? nonrept_positions_short_old;

        /// <summary>
        /// The _other block repeats the layout again at 654 to 663. For example,
        /// comm_positions_short_other is 659, twenty above comm_positions_short_all at 639.
        /// </summary>
        [FundamentalField(654)]
		public decimal? open_interest_other;

        [FundamentalField(655)]
		public decimal? noncomm_positions_long_other;

        [FundamentalField(656)]
		public decimal? noncomm_positions_short_other;

        [FundamentalField(657)]
		public decimal? noncomm_positions_spread_other;

        [FundamentalField(658)]
		public decimal? comm_positions_long_other;

        [FundamentalField(659)]
		public decimal? comm_positions_short_other;

        [FundamentalField(660)]
		public decimal? tot_rept_positions_long_other;

        [FundamentalField(661)]
		public decimal? tot_rept_positions_short_other;

        [FundamentalField(662)]
		public decimal? nonrept_positions_long_other;

        [FundamentalField(663)]
		public decimal? nonrept_positions_short_other;

        /// <summary>
        /// change_in fields exist only for _all. They take ten ids, 664 to 673, in the same order
        /// as the position block, so change_in_comm_long_all (668) lines up with
        /// comm_positions_long_all (638).
        /// </summary>
        [FundamentalField(664)]
		public decimal? change_in_open_interest_all;

        [FundamentalField(665)]
		public decimal? change_in_noncomm_long_all;

        [FundamentalField(666)]
		public decimal? change_in_noncomm_short_all;

        [FundamentalField(667)]
		public decimal? change_in_noncomm_spead_all;

        [FundamentalField(668)]
		public decimal? change_in_comm_long_all;

        [FundamentalField(669)]
		public decimal? change_in_comm_short_all;

        [FundamentalField(670)]
		public decimal? change_in_tot_rept_long_all;

        [FundamentalField(671)]
		public decimal? change_in_tot_rept_short_all;

        [FundamentalField(672)]
		public decimal? change_in_nonrept_long_all;

        [FundamentalField(673)]
		public decimal? change_in_nonrept_short_all;

        /// <summary>
        /// The pct_of groups take ten ids per suffix: _all at 674 to 683, _ol at 684 to 693 and
        /// _other at 694 to 703. Each group starts with its pct_of_open_interest field.
        /// </summary>
        [FundamentalField(674)]
		public decimal? pct_of_open_interest_all;

        [FundamentalField(675)]
		public decimal? pct_of_oi_noncomm_long_all;

        [FundamentalField(676)]
		public decimal? pct_of_oi_noncomm_short_all;

        [FundamentalField(677)]
		public decimal? pct_of_oi_noncomm_spread_all;

        [FundamentalField(678)]
		public decimal? pct_of_oi_comm_long_all;

        [FundamentalField(679)]
		public decimal? pct_of_oi_comm_short_all;

        [FundamentalField(680)]
		public decimal? pct_of_oi_tot_rept_long_all;

        [FundamentalField(681)]
		public decimal? pct_of_oi_tot_rept_short_all;

        [FundamentalField(682)]
		public decimal? pct_of_oi_nonrept_long_all;

        [FundamentalField(683)]
		public decimal? pct_of_oi_nonrept_short_all;

        /// <summary>
        /// These fields use the _ol suffix where the position fields use _old, and their ids follow
        /// straight after the _all percentages.
        /// </summary>
        [FundamentalField(684)]
		public decimal? pct_of_open_interest_ol;

        [FundamentalField(685)]
		public decimal? pct_of_oi_noncomm_long_ol;

        [FundamentalField(686)]
		public decimal? pct_of_oi_noncomm_short_ol;

        [FundamentalField(687)]
		public decimal? pct_of_oi_noncomm_spread_ol;

        [FundamentalField(688)]
		public decimal? pct_of_oi_comm_long_ol;

        [FundamentalField(689)]
		public decimal? pct_of_oi_comm_short_ol;

        [FundamentalField(690)]
		public decimal? pct_of_oi_tot_rept_long_ol;

        [FundamentalField(691)]
		public decimal? pct_of_oi_tot_rept_short_ol;

        [FundamentalField(692)]
		public decimal? pct_of_oi_nonrept_long_ol;

        [FundamentalField(693)]
		public decimal? pct_of_oi_nonrept_short_ol;

        [FundamentalField(694)]
		public decimal? pct_of_open_interest_other;

        [FundamentalField(695)]
		public decimal? pct_of_oi_noncomm_long_other;

        [FundamentalField(696)]
		public decimal? pct_of_oi_noncomm_short_other;

        [FundamentalField(697)]
		public decimal? pct_of_oi_noncomm_spread_other;

        [FundamentalField(698)]
		public decimal? pct_of_oi_comm_long_other;

        [FundamentalField(699)]
		public decimal? pct_of_oi_comm_short_other;

        [FundamentalField(700)]
		public decimal? pct_of_oi_tot_rept_long_other;

        [FundamentalField(701)]
		public decimal? pct_of_oi_tot_rept_short_other;

        [FundamentalField(702)]
		public decimal? pct_of_oi_nonrept_long_other;

        [FundamentalField(703)]
		public decimal? pct_of_oi_nonrept_short_other;

        /// <summary>
        /// The traders groups have eight fields per suffix with no nonrept entries, so their blocks
        /// are 704 to 711, 712 to 719 and 720 to 727.
        /// </summary>
        [FundamentalField(704)]
		public decimal? traders_tot_all;

        [FundamentalField(705)]
		public decimal? traders_noncomm_long_all;

        [FundamentalField(706)]
		public decimal? traders_noncomm_short_all;

        [FundamentalField(707)]
		public decimal? traders_noncomm_spread_all;

        [FundamentalField(708)]
		public decimal? traders_comm_long_all;

        [FundamentalField(709)]
		public decimal? traders_comm_short_all;

        [FundamentalField(710)]
		public decimal? traders_tot_rept_long_all;

        [FundamentalField(711)]
		public decimal? traders_tot_rept_short_all;

        /// <summary>
        /// traders_tot_ol begins the _ol block at 712, eight above traders_tot_all at 704.
        /// </summary>
        [FundamentalField(712)]
		public decimal? traders_tot_ol;

        [FundamentalField(713)]
		public decimal? traders_noncomm_long_ol;

        [FundamentalField(714)]
		public decimal? traders_noncomm_short_ol;

        [FundamentalField(715)]
		public decimal? traders_noncomm_spead_ol;

        [FundamentalField(716)]
		public decimal? traders_comm_long_ol;

        [FundamentalField(717)]
		public decimal? traders_comm_short_ol;

        [FundamentalField(718)]
		public decimal? traders_tot_rept_long_ol;

        [FundamentalField(719)]
		public decimal? traders_tot_rept_short_ol;

        /// <summary>
        /// The conc groups also take eight ids per suffix. They run gross then net, each le_4 then
        /// le_8, and each long then short: _all at 728 to 735, _ol at 736 to 743 and _other at 744
        /// to 751.
        /// </summary>
        [FundamentalField(720)]
		public decimal? traders_tot_other;

        [FundamentalField(721)]
		public decimal? traders_noncomm_long_other;

        [FundamentalField(722)]
		public decimal? traders_noncomm_short_other;

        [FundamentalField(723)]
		public decimal? traders_noncomm_spread_other;

        [FundamentalField(724)]
		public decimal? traders_comm_long_other;

        [FundamentalField(725)]
		public decimal? traders_comm_short_other;

        [FundamentalField(726)]
		public decimal? traders_tot_rept_long_other;

        [FundamentalField(727)]
		public decimal? traders_tot_rept_short_other;

        [FundamentalField(728)]
		public decimal? conc_gross_le_4_tdr_long_all;

        [FundamentalField(729)]
		public decimal? conc_gross_le_4_tdr_short_all;

        [FundamentalField(730)]
		public decimal? conc_gross_le_8_tdr_long_all;

        [FundamentalField(731)]
		public decimal? conc_gross_le_8_tdr_short_all;

        [FundamentalField(732)]
		public decimal? conc_net_le_4_tdr_long_all;

        [FundamentalField(733)]
		public decimal? conc_net_le_4_tdr_short_all;

        [FundamentalField(734)]
		public decimal? conc_net_le_8_tdr_long_all;

        [FundamentalField(735)]
		public decimal? conc_net_le_8_tdr_short_all;

        /// <summary>
        /// For example, conc_gross_le_4_tdr_long_ol is 736, eight above its _all counterpart at
        /// 728.
        /// </summary>
        [FundamentalField(736)]
		public decimal? conc_gross_le_4_tdr_long_ol;

        [FundamentalField(737)]
		public decimal? conc_gross_le_4_tdr_short_ol;

        [FundamentalField(738)]
		public decimal? conc_gross_le_8_tdr_long_ol;

        [FundamentalField(739)]
		public decimal? conc_gross_le_8_tdr_short_ol;

        [FundamentalField(740)]
		public decimal? conc_net_le_4_tdr_long_ol;

        [FundamentalField(741)]
		public decimal? conc_net_le_4_tdr_short_ol;

        [FundamentalField(742)]
		public decimal? conc_net_le_8_tdr_long_ol;

        [FundamentalField(743)]
		public decimal? conc_net_le_8_tdr_short_ol;

        /// <summary>
        /// The _other conc block ends at conc_net_le_8_tdr_short_other with 751.
        /// </summary>
        [FundamentalField(744)]
		public decimal? conc_gross_le_4_tdr_long_other;

        [FundamentalField(745)]
		public decimal? conc_gross_le_4_tdr_short_other;

        [FundamentalField(746)]
		public decimal? conc_gross_le_8_tdr_long_other;

        [FundamentalField(747)]
		public decimal? conc_gross_le_8_tdr_short_other;

        [FundamentalField(748)]
		public decimal? conc_net_le_4_tdr_long_other;

        [FundamentalField(749)]
		public decimal? conc_net_le_4_tdr_short_other;

        [FundamentalField(750)]
		public decimal? conc_net_le_8_tdr_long_other;

        [FundamentalField(751)]
		public decimal? conc_net_le_8_tdr_short_other;

        /// <summary>
        /// contract_units closes the record at 752 and is text, unlike the numeric groups before
        /// it.
        /// </summary>
        [FundamentalField(752)]
		public string contract_units;

	}

}
