using System;
using System.Globalization;

namespace App
	{
	/// <summary>
	/// A Plain Old C# Object describing a single tracked object
	/// </summary>
	public class TrackedObject
		{
		private string mTypeName;
		private string mName;
		private int mHash;
		private string mParentName;
		private DateTime mCreated;

		/// <summary>
		/// Gets and sets the friendly type name of the object being tracked
		/// </summary>
		public string TypeName
			{
			get { return mTypeName; }
			set { mTypeName = value; }
			}

		/// <summary>
		/// Gets and sets the label the object carries, if any
		/// </summary>
		public string OwnerLabel
			{
			get { return mName; }
			set { mName = value; }
			}

		/// <summary>
		/// Gets and sets the hash code of the tracked object
		/// </summary>
		public int HashCode
			{
			get { return mHash; }
			set { mHash = value; }
			}

		/// <summary>
		/// Gets and sets the type name of the page or view holding the object
		/// </summary>
		public string ParentName
			{
			get { return mParentName; }
			set { mParentName = value; }
			}

		/// <summary>
		/// Gets and sets the time this object started being tracked
		/// </summary>
		public DateTime Timestamp
			{
			get { return mCreated; }
			set { mCreated = value; }
			}

		/// <summary>
		/// Parent and owner label sections are left out when empty; the timestamp uses the
		/// invariant culture so the format does not vary by device locale.
		/// </summary>
		public override string ToString()
			{
			return
				(mTypeName ?? string.Empty)
				+ (string.IsNullOrEmpty(mParentName) ? string.Empty : StringTable.GetString(18842) + mParentName + StringTable.GetString(18847))
				+ StringTable.GetString(18832)
				+ (string.IsNullOrEmpty(mName) ? string.Empty : StringTable.GetString(18836) + mName + StringTable.GetString(18838))
				+ StringTable.GetString(18856)
				+ mCreated.ToString(StringTable.GetString(18858), CultureInfo.InvariantCulture);
			}
		}
	}
