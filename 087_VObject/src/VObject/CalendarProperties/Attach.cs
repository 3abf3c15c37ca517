using System;
using System.IO;
using VObject.Properties;
using VObject.CalendarParameters;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// An attachment resource.
	/// </summary>
	public class Attach : Property
	{
		/// <summary>
		/// Constructs an attachment resource
		/// </summary>
		/// <param name="uri">The attachment URI</param>
		public Attach(System.Uri uri)
			: base("ATTACH", new VObject.Values.Uri(uri))
		{
		}

		/// <summary>
		/// Constructs an attachment resource
		/// </summary>
		/// <param name="uri">The attachment URI</param>
		public Attach(string uri)
			: base("ATTACH", new VObject.Values.Uri(uri))
		{
		}

		/// <summary>
		/// Constructs an attachment resource
		/// </summary>
		/// <param name="data">The attachment data value</param>
		public Attach(byte[] data)
			: base("ATTACH", new VObject.Values.Binary(data))
		{
		}

		/// <summary>
		/// Constructs an attachment resource
		/// </summary>
		/// <param name="dataStream">The attachment data stream</param>
		public Attach(Stream dataStream)
			: base("ATTACH", new VObject.Values.Binary(dataStream))
		{
		}

		/// <summary>
		/// Constructs an attachment resource
		/// </summary>
		/// <param name="parameters">The attachment parameters</param>
		/// <param name="uri">The attachment URI</param>
		public Attach(ParameterCollection parameters, System.Uri uri)
			: base("ATTACH", parameters, new VObject.Values.Uri(uri))
		{
		}

		/// <summary>
		/// Constructs an attachment resource
		/// </summary>
		/// <param name="parameters">The attachment parameters</param>
		/// <param name="data">The attachment data</param>
		public Attach(ParameterCollection parameters, byte[] data)
			: base("ATTACH", parameters, new VObject.Values.Binary(data))
		{
		}

		/// <summary>
		/// Constructs an attachment resource
		/// </summary>
		/// <param name="parameters">The attachment parameters</param>
		/// <param name="dataStream">The attachment data stream</param>
		public Attach(ParameterCollection parameters, Stream dataStream)
			: base("ATTACH", parameters, new VObject.Values.Binary(dataStream))
		{
		}

		/// <summary>
		/// Constructs an attachment resource from a given value
		/// </summary>
		/// <param name="parameters">The attachment parameters</param>
		/// <param name="value">The attachment value</param>
		public Attach(ParameterCollection parameters, Value value)
			: base("ATTACH", parameters, value)
		{
		}

		#region Overrides

		/// <summary>
		/// Determines whether a value is allowed by this property
		/// </summary>
		/// <param name="value">The property value to evaluate</param>
		/// <returns>True if the value is allowed; otherwise, false</returns>
		protected override bool IsAllowedValue(Value value)
		{
			// Only binary data or a URI may be stored; any other value kind is rejected by the
			// base property.
			return value is VObject.Values.Binary || value is VObject.Values.Uri;
		}

		#endregion

		/// <summary>
		/// Determines if the attachment is a URI
		/// </summary>
		public bool IsUri
		{
			// The value is always Binary or Uri, so false here means the attachment is binary.
			get { return this.Value is VObject.Values.Uri; }
		}

		/// <summary>
		/// The attached URI. An exception is thrown if the attachment is binary.
		/// </summary>
		public string UriString
		{
			get
			{
				// Reading the URI of a binary attachment throws rather than returning null.
				if (IsUri) return ((VObject.Values.Uri)Value).Value;
				throw new NotSupportedException();
			}
			set
			{
				// Setting a URI replaces any binary content, switching the attachment kind.
				Value = new VObject.Values.Uri(value);
			}
		}

		/// <summary>
		/// The attached content. An exception is thrown if the attachment is a URI.
		/// </summary>
		public byte[] Data
		{
			get
			{
				// Throws for URI attachments; otherwise the cast below holds because only Binary
				// and Uri are allowed.
				if (IsUri) throw new NotSupportedException();
				return ((VObject.Values.Binary)Value).Value;
			}
			set
			{
				// Setting data replaces any URI value, switching the attachment to binary.
				Value = new VObject.Values.Binary(value);
			}
		}

		/// <summary>
		/// Returns attachment data as a stream
		/// </summary>
		/// <returns>A stream of attachment data</returns>
		public Stream GetStream()
		{
			// Unlike Data, no URI check is made, so a URI attachment fails at the cast with an
			// InvalidCastException.
			return ((VObject.Values.Binary)Value).GetStream();
		}

		/// <summary>
		/// The attachment size in bytes, if it is available
		/// </summary>
		public long Size
		{
			// Same as GetStream: a URI attachment fails at the cast rather than with
			// NotSupportedException.
			get { return ((VObject.Values.Binary)Value).Size; }
		}

		/// <summary>
		/// The media type of the attachment
		/// </summary>
		public FmtType FmtType
		{
			// Returns null when no FMTTYPE parameter is present.
			get { return Parameters.Find<FmtType>(); }
			// Replace keyed by name keeps at most one FMTTYPE parameter on the property.
			set { Parameters.Replace("FMTTYPE", value); }
		}
	}
}
