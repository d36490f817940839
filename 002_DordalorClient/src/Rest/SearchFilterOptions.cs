using System;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Search Filter options.
	/// </summary>
	public static class SearchFilterOptions
	{
		/// <summary>
		/// Options for filtering by string
		/// </summary>
		public enum FilterOption : byte
		{
			/// <summary>
			/// Does not handle
			/// </summary>
			Undefined,

			/// <summary>
			/// Filters by Contains
			/// </summary>
			Contains,

			/// <summary>
			/// Filters by StartWith
			/// </summary>
			StartWith,

			/// <summary>
			/// Filters by Exactly
			/// </summary>
			Exact,

			/// <summary>
			/// Greater or More
			/// </summary>
			More,

			/// <summary>
			/// Lower or Less
			/// </summary>
			Less,

			/// <summary>
			/// Filters by Like
			/// </summary>
			Like
		}

		/// <summary>
		/// Supported section values
		/// </summary>
		public enum SearchFilterInclude : byte
		{
			/// <summary>
			/// Does not handle
			/// </summary>
			Undefined,

			/// <summary>
			/// All records
			/// </summary>
			All,

			/// <summary>
			/// Only return none filtered records
			/// </summary>
			RecordsOnly,

			/// <summary>
			/// Only return none filtered records
			/// </summary>
			Filtered,

			/// <summary>
			/// Only return filtered records
			/// </summary>
			Unfiltered,
		}

		/// <summary>
		/// Order by direction
		/// </summary>
		public enum OrderByDirectionEnum : byte
		{
			/// <summary>
			/// Does not handle
			/// </summary>
			Undefined,

			/// <summary>
			/// returns a record list in an ascending order. 
			/// </summary>
			Asc,

			/// <summary>
			/// returns a record list in an descending order.
			/// </summary>
			Desc
		}

		/// <summary>
		/// Boolean search condition
		/// </summary>
		public enum BooleanSearchCondition : byte
		{
			/// <summary>
			/// Does not suppors
			/// </summary>
			Undefined,

			/// <summary>
			/// AND operator
			/// </summary>
			AND,

			/// <summary>
			/// OR operator
			/// </summary>
			OR
		}
	}
}
