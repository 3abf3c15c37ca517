using System;
using System.Data;
using System.Globalization;
using RenriVel.Db;
using RenriVel.Utils;

namespace RenriVel.UI.Mail
{
	/// <summary>
	/// Describes a mail signature
	/// </summary>
	public class Signature
	{
		#region Init

		/// <summary>
		/// Initializes a new instance of the <see cref="Signature"/> class.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <param name="name">The name.</param>
		/// <param name="allowEdit">if set to <c>true</c> [allow edit].</param>
		/// <param name="body">The body.</param>
		/// <param name="styles">The styles.</param>
		public Signature(int id, string name, bool allowEdit, string body, string styles)
		{
			this.id = id;
			this.name = name;
			this.allowEdit = allowEdit;
			this.body = body;
			this.styles = styles;
		}

		private int id;

		#endregion

		#region Properties

		/// <summary>
		/// Gets/sets the id of the signature
		/// </summary>
		public int ID
		{
			get
			{
				return id;
			}
			set
			{
				// Zero is ignored, so once set, an id is never reset to 0.
				if (value != 0)
				{
					id = value;
				}
			}
		}

		/// <summary>
		/// Gets/sets the name of the signature
		/// </summary>
		public string Name
		{
			get { return name; }
			set
			{
				// Each setter writes its one column to the row keyed by id before changing the
				// field. If Update throws, the in-memory value stays unchanged.
				Database.Instance.Update("Signatures",
										new DatabaseParameter("id", id),
										new DatabaseParameter("name", value));
				name = value;
			}
		}
		private string name;

		/// <summary>
		/// Gets/sets the body to the signature
		/// </summary>
		public string Body
		{
			get { return body; }
			set
			{
				Database.Instance.Update("Signatures",
										new DatabaseParameter("id", id),
										new DatabaseParameter("body", value));
				body = value;
			}
		}
		private string body;

		/// <summary>
		/// Gets the plain text body of the signature (from the <see cref="Body"/> property)
		/// </summary>
		public string PlainTextBody
		{
			// The stored body is inner markup only, so it is wrapped in body tags before
			// conversion.
			get { return HtmlConversion.HtmlConversion.MakePlainText("<body>" + body + "</body>"); }
		}

		/// <summary>
		/// Gets/sets if editing of the signature is allowed (bool)
		/// </summary>
		public bool AllowEdit
		{
			get { return allowEdit; }
			set
			{
				Database.Instance.Update("Signatures",
										new DatabaseParameter("id", id),
										new DatabaseParameter("allowEdit", value));
				allowEdit = value;
			}
		}
		private bool allowEdit;

		/// <summary>
		/// Gets/sets the styles to the body of the signature
		/// </summary>
		public string Styles
		{
			get { return styles; }
			set
			{
				Database.Instance.Update("Signatures",
										new DatabaseParameter("id", id),
										new DatabaseParameter("styles", value));
				styles = value;
			}
		}
		private string styles;

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			return name;
		}

		/// <summary>
		/// Gets the embedded body (embedded images are surrounded in $ characters)
		/// </summary>
		public string EmbeddedBody
		{
			get { return body; }
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Returns the signature from a name
		/// </summary>
		/// <param name="name">The name of the signature</param>
		/// <returns>The signature with the given name or <c>null</c></returns>
		public static Signature GetSignatureFromName(string name)
		{
			// Single quotes are doubled to form a SQL string literal, e.g. O'Neil becomes
			// 'O''Neil'.
			return GetSignatureWhere("\"name\"='" + name.Replace("'", "''") + "'");
		}

		public static Signature GetSignatureFromId(int id)
		{
			// Invariant culture keeps the number free of culture-specific characters in the SQL
			// text.
			return GetSignatureWhere("\"id\"=" + id.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Returns the signature from a SQL where clause
		/// </summary>
		/// <param name="where">The where clause</param>
		/// <returns>The signature found or <c>null</c></returns>
		public static Signature GetSignatureWhere(string where)
		{
			// Reader indexes follow this column order: 2 is body and 3 is allowEdit, which the
			// constructor takes in the reverse order.
			string columns = "\"id\",\"name\",\"body\",\"allowEdit\",\"styles\"";
			using (IDataReader reader = Database.Instance.CommandQuery
				("SELECT " + columns + " FROM \"Signatures\" WHERE " + where + ";"))
			{
				// Only the first matching row is used. No match returns null.
				if (reader.Read())
				{
					// Only styles is checked for NULL and becomes an empty string. The other
					// columns are read directly.
					return new Signature(reader.GetInt32(0), reader.GetString(1), reader.GetBoolean(3), reader.GetString(2),
						(reader.IsDBNull(4) ? string.Empty : reader.GetString(4)));
				}
				return null;
			}
		}

		#endregion
	}
}
