using System;
using System.Collections.Generic;
using RenriVel.Utils;

namespace RenriVel.Imap.Base
{
	public sealed class IdNotification : Notification
	{
		/// <summary>
		/// Gets the IDs.
		/// </summary>
		/// <value>The IDs.</value>
		public System.Collections.Generic.IDictionary<string, string> Ids
		{
			get {return ids; }
		}

		private readonly Dictionary<string, string> ids = new Dictionary<string, string>();

		/// <summary>
		/// Initializes a new instance of the <see cref="IdNotification"/> class.
		/// </summary>
		/// <param name="line">The line.</param>
		/// <param name="reader">The reader.</param>
		public IdNotification(string line, UnbufferedTextReader reader) : base("ID") 
		{
			ListParameter list;
			Object resultName = null;
			int index=0;
			
			list = ListParameter.FromStream(reader, ref line, ref index);

			if (list!=null)
			{
				foreach (Object result in list)
				{
					if (resultName == null)
					{
						resultName = result;
					}
					else
					{
						ids.Add(resultName.ToString(), result.ToString());
						resultName = null;
					}			
				}
			}
		}
	}
}
