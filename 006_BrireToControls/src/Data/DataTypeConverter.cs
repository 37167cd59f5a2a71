/*
 * Turns a numeric data type code, plus an optional bar type and size, into a display name. The
 * series overload reads these values from a DataSeries through DataSeriesNameHelper and then calls
 * the first overload.
 */
using System;


namespace BrireTo.Controls.Data
{
	public static class DataTypeConverter
	{
		public static string Convert(byte dataType, BarType? barType = null, long? barSize = null)
		{
			switch (dataType)
			{
				case 4: return "Trade";
				case 5: return "Quote";
				case 2: return "Bid";
				case 3: return "Ask";
				case 7: return "Level2";
				case 22: return "Fundamental";
				case 49: return "Financing";
				case 36: return "Snapshot";
				case 23: return "News";

				case 6:
				case 140:
					// Codes 6 and 140 are named the same way, and extra parts are added only when
					// they are supplied: Convert(140) gives "BarSlice".
					string name = dataType == 6 ? "Bar" : "BarSlice";
					if (barType == null)
						return name;
					else if (barSize == null)
						return $"{name} {barType.Value}";
					else
					{
						string barSizeName = barSize.Value.ToString();

						// A size of one day, week, 30-day month or 365-day year, counted in
						// seconds, is shown as a word. Any other size, such as 60, stays numeric.
						switch (barSize.Value)
						{
							case 86400: // 24 hours
								barSizeName = "Day";
								break;
							case 604800: // 24 hours * 7
								barSizeName = "Week";
								break;
							case 2592000: // 24 hours * 30
								barSizeName = "Month";
								break;
							case 31536000: // 24 hours * 365
								barSizeName = "Year";
								break;
						}

						return $"{name} {barType.Value} {barSizeName}";
					}

				default:
					// Codes that are not listed still get a name: 99 gives "DataType #99".
					return $"DataType #{dataType}";
			}
		}

		public static string Convert(DataSeries series)
		{
			byte dataType = DataSeriesNameHelper.GetDataType(series);
			if (dataType == 6)
			{
				// A bar series whose type and size can't be read gives an empty string.
				if (!DataSeriesNameHelper.TryGetBarTypeSize(series, out BarType barType, out long barSize))
					return string.Empty;

				return Convert(dataType, barType, barSize);
			}
			else
				return Convert(dataType);
		}
	}
}
