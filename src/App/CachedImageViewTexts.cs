namespace App
{
	/// <summary>
	/// Text constants of CachedImageView: the query parameter and date format that make an
	/// uncached image address unique, and the prefix of its image error traces. The text is not in
	/// the source, so each member returns its own name.
	/// </summary>
	internal static class CachedImageViewTexts
	{
		public static string QOPARAM_IMGLASTWRITE => nameof(QOPARAM_IMGLASTWRITE);
		public static string DATE_ZERO_TIME_OFFSET_FORMAT => nameof(DATE_ZERO_TIME_OFFSET_FORMAT);
		public static string CS_ERR_IMG => nameof(CS_ERR_IMG);
	}
}
