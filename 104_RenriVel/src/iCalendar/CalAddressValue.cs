using System;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Calendar user address value (RFC 5545, 3.3.3), such as "mailto:jane@example.com". In a
	/// parameter (DELEGATED-TO, DELEGATED-FROM) the address is written in double quotes.
	/// </summary>
	public sealed class CalAddressValue : Value
	{
		private Uri calAddressData;
		private readonly bool quoted;

		public CalAddressValue(string data)
			: this(data, false)
		{
		}

		public CalAddressValue(Uri data)
			: this(data, false)
		{
		}

		public CalAddressValue(Uri data, bool quoted)
			: this(data?.OriginalString, quoted)
		{
		}

		private CalAddressValue(string data, bool quoted)
			: base(data?.Trim('"'))
		{
			this.quoted = quoted;
		}

		/// <summary>
		/// Gets or sets the address; null when the data is not an absolute URI.
		/// </summary>
		public Uri CalAddressData
		{
			get { return calAddressData; }
			set { Data = value?.OriginalString; }
		}

		protected override void CacheValue()
		{
			Uri.TryCreate(data, UriKind.Absolute, out calAddressData);
		}

		public override string Compose()
		{
			return quoted ? "\"" + data + "\"" : data;
		}

		public override object Clone()
		{
			return new CalAddressValue(data, quoted);
		}
	}
}
