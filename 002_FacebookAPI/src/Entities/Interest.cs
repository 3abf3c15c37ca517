/*
 * Plain record of an interest, with its id, name, category and creation time, and no serialization
 * attributes.
 */
using System;
namespace FacebookAPI.Entities
{
    public	class Interest
	{
		public Interest()
		{
		}
		
		
		public string ID { get; set; }
		
		public string Name { get; set; }
		
		public string Category { get; set; }
		
		public DateTime Create_time { get; set; }
	}
}
