using System;

namespace RenriVel.Schedule
{
	/// <summary>
	/// A schdule class.
	/// </summary>
	public sealed class ScheduleClass
	{
		/// <summary>
		/// Shared instance returned by None; safe to share because both fields are readonly.
		/// </summary>
		private static ScheduleClass noneClass = new ScheduleClass( StandardScheduleClass.None );

		private readonly StandardScheduleClass scheduleClass;
		private readonly string customClass;

		/// <summary>
		/// Creates a new instance of the ScheduleClass class.
		/// </summary>
		/// <param name="scheduleClass">the backing schedule class.</param>
		public ScheduleClass( StandardScheduleClass scheduleClass )
		{
			this.scheduleClass = scheduleClass;
		}

		/// <summary>
		/// Creates a new instance of the ScheduleClass class.
		/// </summary>
		/// <param name="customClass">the backing class for a custom schedule class.</param>
		public ScheduleClass( string customClass )
		{
			this.scheduleClass = StandardScheduleClass.None;
			// Custom names are stored upper-cased, so "x-foo" and "X-FOO" build equal instances. A
			// null argument throws NullReferenceException here.
			this.customClass = customClass.ToUpper();
		}

		/// <summary>
		/// Creates a new instance of the ScheduleClass class
		/// based on the another schedule class.
		/// </summary>
		/// <param name="scheduleClass">the schedule class.</param>
		public ScheduleClass( ScheduleClass scheduleClass )
		{
			// Copies the fields directly so the custom name is not upper-cased a second time.
			this.scheduleClass = scheduleClass.scheduleClass;
			this.customClass = scheduleClass.customClass;
		}

		/// <summary>
		/// Parses a string representation of a schedule class.
		/// </summary>
		/// <param name="scheduleClassString">the string to parse.</param>
		/// <returns>the schedule class.</returns>
		public static ScheduleClass FromString( string scheduleClassString )
		{
			// Matching ignores case. A null string throws here. Unknown text, such as "x-team",
			// becomes a custom class that prints back as "X-TEAM".
			switch (scheduleClassString.ToUpper())
			{
				// An empty string gives a class with no custom name, which prints back as an empty
				// string and equals None.
				case "":        return new ScheduleClass( StandardScheduleClass.None );
				case "PUBLIC":  return new ScheduleClass( StandardScheduleClass.Public );
				case "PRIVATE": return new ScheduleClass( StandardScheduleClass.Private );
				case "CONFIDENTIAL": return new ScheduleClass( StandardScheduleClass.Confidential );
				default: return new ScheduleClass( scheduleClassString );
			}
		}

		/// <summary>
		/// Gets a string representation of this schedule class.
		/// </summary>
		/// <returns>string as of schedule class.</returns>
		public override string ToString()
		{
			switch(scheduleClass)
			{
				case StandardScheduleClass.Public:       return "PUBLIC";
				case StandardScheduleClass.Private:      return "PRIVATE";
				case StandardScheduleClass.Confidential: return "CONFIDENTIAL";
				// A None class with no custom name prints as an empty string, so FromString gives
				// back an equal value.
				case StandardScheduleClass.None:         return customClass ?? string.Empty;
				default: return customClass ?? string.Empty;
			}
		}

		/// <summary>
		/// Gets the schedule class.
		/// </summary>
		/// <value>the schedule class.</value>
		public StandardScheduleClass Class
		{
			get { return this.scheduleClass; }
		}

		/// <summary>
		/// Gets the custom schedule class.
		/// </summary>
		/// <value>the custom schedule class or <c>null</c> if it is not used.</value>
		public string CustomClass
		{
			get { return this.customClass; }
		}

		/// <summary>
		/// The none schedule class.
		/// </summary>
		/// <value>The none schedule class.</value>
		public static ScheduleClass None
		{
			get {  return noneClass; }
		}
		
		/// <summary>
		/// Determines whether the specified <see cref="ScheduleClass"/> objects are equal.
		/// </summary>
		/// <param name="obj">the object to determine whether it is equal to this object.</param>
		/// <returns><c>true</c> for equal; otherwise <c>false</c>.</returns>
		public override bool Equals( Object obj )
		{
			ScheduleClass cls = obj as ScheduleClass;
			if ( cls != null ) {
				// Compares the kind and the upper-cased custom name with ordinal string equality.
				return this.Class == cls.Class && this.CustomClass == cls.CustomClass;
			}
			return base.Equals( obj );
		}
		
		/// <summary>
		/// A Hashcode code for the <see cref="ScheduleClass"/> based on the Class and CustomClass properties.
		/// </summary>
		/// <returns>the hashcode.</returns>
		public override int GetHashCode()
		{
			// XOR of both parts, matching the fields that Equals compares.
			return this.Class.GetHashCode() ^ (this.CustomClass == null ? 0 : this.CustomClass.GetHashCode());
		}

	}
}
