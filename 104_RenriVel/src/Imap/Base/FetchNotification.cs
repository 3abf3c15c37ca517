using System;
using System.Collections.Generic;
using RenriVel.Utils;

namespace RenriVel.Imap.Base
{
	public sealed class FetchNotification: MessageNumberNotification{
		
		/// <summary>
		/// Initializes a new instance of the <see cref="FetchNotification"/> class.
		/// </summary>
		/// <param name="messageNumber">The message number.</param>
		/// <param name="line">The line.</param>
		/// <param name="reader">The reader.</param>
		public FetchNotification(uint messageNumber, string line, UnbufferedTextReader reader) : base(messageNumber, "FETCH") {
			parts = new Dictionary<string, object>();
			int index=line.IndexOf('(');
			ListParameter list = ListParameter.FromStream(reader, ref line, ref index);

			if (list!=null){
				string resultName = null;
				foreach (Object result in list){
					if (resultName == null){
						resultName = result as string;
						if(resultName == null) return;
					} else {
						parts[resultName] = result;
						resultName = null;
					}			
				}
				if(resultName != null){
				 parts[resultName] = new NilParameter();
				}
			}
		}
		
		private readonly Dictionary<string, object> parts;

		/// <exception cref="KeyNotFoundException">Keys of fetch response are case sensitive, the key sent by server should be guaranteed to be matched with the same case of key-requested.
		/// For example, both RFC822.HEADER are upper case.
		/// </exception>
		public Dictionary<string, object> Parts
		{
			get { return parts; }
		}
	}
}
