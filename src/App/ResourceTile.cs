/*
 * Plain mutable record of one resource slot: its index, a count, and which resource image to show.
 */
using Zennorio.Client.Enums;

namespace App
{
	internal class ResourceTile
	{
        private int index;
        private int count;
        /// <summary>
        /// Names the image by enum value instead of holding image data.
        /// </summary>
        private ResourceImageEnum imageType;

		internal int Index
		{
			get
			{
				return index;
			}
			set
			{
				index = value;
			}
		}

		internal int Count
		{
			get
			{
				return count;
			}
			set
			{
				count = value;
			}
		}

		internal ResourceImageEnum ImageType
		{
			get
			{
				return imageType;
			}
			set
			{
				imageType = value;
			}
		}
	}
}
