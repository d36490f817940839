namespace Dordalor.Client.UI.WPF.UIExtensions
{
	#region using...

	#endregion

	public static class StringExtenstions
	{
		#region Public Methods

		/// <summary>
		///   Truncates the string to maximum length if the length exceeds.
		///   if truncated add "..." after truncating 
		/// </summary>
		/// <param name="originalString"> The original string. </param>
		/// <param name="maxLength"> Maximum allowed length of the string. </param>
		/// <returns> </returns>
		public static string TruncateString(this string originalString, int maxLength)
		{
            if (string.IsNullOrEmpty(originalString))
            {
                return originalString;
            }
            else if (originalString.Length > maxLength)
			{
				// The result can be up to maxLength plus three characters long. A null or empty
				// input is returned unchanged.
				return originalString.Substring(0, maxLength) + "...";
			}
			else
			{
				return originalString;
			}
		}

		#endregion
	}
}
