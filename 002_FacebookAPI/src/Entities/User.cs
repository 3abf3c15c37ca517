/*
 * Defines a user profile shape and a two-value Gender enum. No attributes map the snake_case
 * property names, so JSON keys such as first_name are bound by Newtonsoft.Json's default
 * case-insensitive name matching.
 */
using System;
using System.Collections.Generic;

namespace FacebookAPI.Entities
{
    /// <summary>
    /// Male has the value 0, so a Gender that is never set reads as Male.
    /// </summary>
    public enum Gender
    {
        Male,
        Female
    }

    public class User
    {
        public string ID { get; set; }

        public string Name { get; set; }
		
		public string First_name { get; set; }
		
		public string Middle_name { get; set; }
		
		public string Last_name { get; set; }
		
		public string Link { get; set; }
		
		public string Username { get; set; }
		
		public Gender Gender { get; set; }
		
		public string Locale { get; set; }
		
		/// <summary>
		/// Birthday is a non-nullable DateTime, so a missing birthday stays at DateTime.MinValue.
		/// </summary>
		public DateTime Birthday { get; set; }
		
		public string Bio { get; set; }
		
		public string Email { get; set; }
		
		public Location Hometown { get; set; }
		
		public Location Location { get; set; }
		
		public List<Gender> Interested_in { get; set; }
		
		public string Religion { get; set; }
		
		public string Political { get; set; }
		
		public string Website { get; set; }
		
		
    }
}
