/*
 * One economic-calendar entry per event and date, tagged with FundamentalField ids. date reuses
 * 102 and change reuses 611, while the other fields take 764 to 769.
 */
using BrireTo.EL2.Package;
using BrireTo.EL2.Time;

namespace BrireTo.FIN
{


	internal struct RspEconomicCalendar
	{
        /// <summary>
        /// The @ prefix lets the keyword event serve as the field name.
        /// </summary>
        [FundamentalField(764)]
        public string @event;

        [FundamentalField(102)]
        public System.DateTime? date;

        [FundamentalField(765)]
        public string country;

        [FundamentalField(766)]
        public decimal? actual;

        [FundamentalField(767)]
        public decimal? previous;

        [FundamentalField(611)]
        public decimal? change;

        [FundamentalField(768)]
        public decimal? changePercentage;

        [FundamentalField(769)]
        public decimal? estimate;

	}


}
