/*
 * Orders ListView rows by the text of one column, for use as an IComparer when a ListView sorts.
 * The column text is read from each row's subitems, empty cells are pushed to the end, and for
 * descending order the two values are swapped so every later comparison reverses. ColumnType then
 * picks an integer, long, float, date or text comparison; a parse failure in a numeric or date
 * branch falls back to a case-insensitive text compare. The public fields are read on every call,
 * so they can be changed between sorts.
 */
#region Using Directives
using System;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
#endregion

namespace SelraRio.Windows.Forms
{
	public class ListViewItemComparer : IComparer
	{

		#region Declarations
		public int						ColumnIndex;
		public ComparerType				ColumnType;
		public SortOrder				SortType;
		public NumberStyles				AllowedNumberStyles;


		#endregion

		#region Constructors
		/// <summary>
		/// Leaves ColumnType at 0, which is not a ComparerType member, so Compare uses the default
		/// text branch; AllowedNumberStyles stays NumberStyles.None, which allows only plain digits
		/// if a numeric ColumnType is set later.
		/// </summary>
		public ListViewItemComparer()
		{
			ColumnIndex = 0;
		}

		public ListViewItemComparer ( int columnIndex, ComparerType columnType, SortOrder sortType )
		{
			// NumberStyles.Any accepts signs, whitespace, thousands separators, currency symbols
			// and exponents in the current culture, so "1,234" parses as 1234 under en-US.
			AllowedNumberStyles	= NumberStyles.Any;

			ColumnIndex			= columnIndex;
			ColumnType			= columnType;
			SortType			= sortType;
		}
        
		public ListViewItemComparer ( int columnIndex, ComparerType columnType, SortOrder sortType, NumberStyles allowedNumberStyles ) : this(columnIndex, columnType, sortType)
		{
			AllowedNumberStyles	= allowedNumberStyles;
		}
		#endregion

		#region Functions
		public int Compare(object x, object y)
		{
			// Stays 0 when either argument is not a ListViewItem, so such pairs count as equal.
			int	returnValue = 0;

			ListViewItem lviX = x as ListViewItem;
			ListViewItem lviY = y as ListViewItem;

			if ( lviX != null && lviY != null ) 
			{
				string	stringx = String.Empty, stringy = String.Empty;

				// A column index past an item's last subitem reads as empty text, so that row
				// sorts last.
				if ( ColumnIndex < lviX.SubItems.Count )
					stringx = lviX.SubItems[ColumnIndex].Text;
				
				if ( ColumnIndex < lviY.SubItems.Count )
					stringy = lviY.SubItems[ColumnIndex].Text;

				long large;

				// Empty cells always sort after non-empty ones, in both directions, because this
				// runs before the swap for descending order.
				if ( (stringx.Length == 0 || stringx == null) && stringy.Length > 0)
					return 1;
				else if ((stringy.Length == 0 || stringy == null) && stringx.Length > 0)
					return -1;
				else if ( stringx.Length == 0 && stringy.Length == 0 )
					return 0;


                // Swapping here reverses the result of every branch below, text fallbacks
                // included: with x "5" and y "12" in descending order, the integer branch compares
                // 12 with 5, returns 1, and x goes after y.
                if (SortType == SortOrder.Descending)
				{
					string temp = stringx;
					stringx = stringy;
					stringy = temp;
				}

                
				
				switch (ColumnType)
				{
					case ComparerType.Integer:


						try
						{
							int largeInt = Int32.Parse(stringx, AllowedNumberStyles).CompareTo(Int32.Parse(stringy, AllowedNumberStyles));
							
							if ( largeInt > 0 )
								return 1;
							else if ( largeInt < 0)
								return -1;
							else
								return 0;
						}
						catch ( Exception exc )
						{
							Debug.WriteLine("CompareType.Ingteger Exception: " + exc.Message);
							// A cell that is not a number compares as text, so the ordering stays
							// consistent in both directions.
							returnValue = String.Compare(stringx, stringy, true);
						}
					break;

					case ComparerType.Long:

						try
						{
							// Int64 handles values outside the int range, such as "3000000000",
							// which the Integer branch would send to the text fallback.
							large = Int64.Parse(stringx, AllowedNumberStyles).CompareTo(Int64.Parse(stringy, AllowedNumberStyles));
             
							if ( large > 0 )
								return 1;
							else if ( large < 0)
								return -1;
							else
								return 0;
						}
						catch ( Exception exc )
						{
							Debug.WriteLine("CompareType.Long Exception: " + exc.Message);
							returnValue = String.Compare(stringx, stringy, true);
						}
					break;


					case ComparerType.Float:

						try
						{
							// Only the sign of the difference is used; a NaN difference is neither
							// above nor below zero, so it compares as equal.
							float floatSub = float.Parse(stringx, AllowedNumberStyles) - float.Parse(stringy, AllowedNumberStyles);
							
							if ( floatSub > 0 )
								return 1;
							else if ( floatSub < 0)
								return -1;
							else
								return 0;
						}
						catch
						{
							returnValue = String.Compare(stringx, stringy, true);
						}
						break;

					case ComparerType.DateTime:

						try
						{
							// "today @" and "yesterday @" is customized text
							
							stringx = stringx.ToLower();
							// Lowercasing first makes the "today @" and "yesterday @" matches
							// case-insensitive; each one is replaced by that day's short date in
							// the current culture, and the rest of the text is kept for
							// DateTime.Parse.
							stringy = stringy.ToLower();
					
							if ( stringx.IndexOf("today @") >= 0 )
								stringx = stringx.Replace("today @", DateTime.Now.ToShortDateString());
							else if ( stringx.IndexOf("yesterday @") >= 0 )
								stringx = stringx.Replace("yesterday @", DateTime.Now.AddDays(-1.0F).ToShortDateString());
							
							if ( stringy.IndexOf("today @") >= 0 )
								stringy = stringy.Replace("today @", DateTime.Now.ToShortDateString());
							else if ( stringy.IndexOf("yesterday @") >= 0 )
								stringy = stringy.Replace("yesterday @", DateTime.Now.AddDays(-1.0F).ToShortDateString());

							// Both values must parse; if either fails, the catch compares the
							// lowercased strings as text.
							return DateTime.Compare(DateTime.Parse(stringx), DateTime.Parse(stringy ));

						}
						catch
						{
							returnValue = String.Compare(stringx, stringy, true);
						}
						break;
					case ComparerType.StringCaseInsensitive:
						returnValue = String.Compare(stringx, stringy, true);
						break;
					case ComparerType.StringCaseSensitive:
						returnValue = String.Compare(stringx, stringy, false);
						break;
					// Covers ComparerType values outside the enum, including the 0 left by the
					// parameterless constructor.
					default:
						returnValue = String.Compare(stringx, stringy, true);
						break;

				}
			}
			
			// Holds the text comparison from the string branches and the fallbacks; the numeric
			// and date branches return earlier.
			return returnValue;
		}



		#endregion


	}
}
