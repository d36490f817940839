using System.Linq;

namespace Dordalor.Client.Rest
{
	/// <summary>
	/// Interface defining basic Search filter elements.
	/// </summary>
	public interface ISearchFilter
	{
		/// <summary>
		/// Gets the filter type row from definition by UI entry
		/// </summary>
		int GetFilterRow();

		/// <summary>
		/// Search Option
		/// </summary>
		int Option { get; set; }

		/// <summary>
		/// Search Value
		/// </summary>
		string Value { get; set; }
	}
}
