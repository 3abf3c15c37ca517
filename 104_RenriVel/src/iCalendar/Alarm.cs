namespace RenriVel.iCalendar
{
    using System;

    /// <summary>
    /// This class defines an iCalendar alarm component.
    /// </summary>
    public sealed class Alarm : Component
    {
        /// <summary>
        /// Creates empty Alarm
        /// </summary>
        public Alarm()
            : base("VALARM")
        {
        }
        /// <summary>
        /// Parses alarm from stream
        /// </summary>
        /// <param name="reader">stream in CalendarStreamReader</param>
        public Alarm(CalendarStreamReader reader)
            : base("VALARM", reader)
        {
        }
		/// <summary>
		/// Gets/Sets the action performed when the alarm triggers.
		/// </summary>
		public string Action
		{
			get
			{
				return this.Properties.GetTextValueProperty("ACTION");
			}
			set
			{
				this.Properties.SetTextValueProperty("ACTION", value);
			}
		}

        /// <summary>
        /// Sets a TimeSpan Trigger. Positive TimeSpan indicates alarm
        /// after event start, negative before event start. Will set
        /// the related parameter to START. For better DateTime triggers
        /// use TriggerDateTime
        /// </summary>
        public TimeSpan TriggerDuration
        {
            get { return this.Properties.GetDurationValueProperty("TRIGGER"); }
            set
            {
                // A zero TimeSpan is stored as one tick so the property keeps a value and is not
                // treated as having none.
                if (value == TimeSpan.Zero)
                    // Zero is value of duration, while it doesn't have value like dates etc.
                    this.Properties.SetDurationValueProperty("TRIGGER", new TimeSpan(1));
                else
                    this.Properties.SetDurationValueProperty("TRIGGER", value);
                // Clears any VALUE=DATE-TIME parameter left by TriggerDateTime, so the trigger is
                // read as a duration again.
                this.Properties.SetParameterValueParameter("TRIGGER", "VALUE", null, false);
            }
        }
        /// <summary>
        /// Sets the Trigger to point on specific DateTime
        /// </summary>
        public DateTime TriggerDateTime
        {
            get { return this.Properties.GetDateTimeValueProperty("TRIGGER"); }
            set
            {
                this.Properties.SetDateTimeValueProperty("TRIGGER", value);
                this.Properties.SetParameterValueParameter("TRIGGER", "VALUE", "DATE-TIME", false);
                // An absolute trigger is not relative to start or end, so the RELATED parameter is
                // removed.
                this.Related = null;
            }

        }
        /// <summary>
        /// Gets alert duration (the waits between two anoying alerts)
        /// </summary>
        public TimeSpan Duration
        {
            get { return this.Properties.GetDurationValueProperty("DURATION"); }
            set { this.Properties.SetDurationValueProperty("DURATION", value); }
        }
        /// <summary>
        /// Gets/Sets information at which part of the event the alarm occurs
        /// </summary>
        public string Related
        {
            get {
                IProperty triggerProperty = this.Properties.Find("TRIGGER");
                // Returns an empty string, not null, when no trigger exists.
                if (triggerProperty == null)
                    return "";
                return triggerProperty.Parameters.GetParameterValueParameter("RELATED"); 
            }
            set {
                IProperty triggerProperty = this.Properties.Find("TRIGGER");
                if (triggerProperty == null)
                {
                    // Setting Related with no trigger creates a zero-duration trigger so the
                    // parameter has a property to sit on.
                    triggerProperty = new Property("TRIGGER", new IValue[] { new DurationValue(TimeSpan.Zero) });
                    this.Properties.Add(triggerProperty);
                }
                triggerProperty.Parameters.SetParameterValueParameter("RELATED", value, false); 
            }
        }
        /// <summary>
        /// Gets/Sets number of times alarm is repeated
        /// </summary>
        public int Repeat
        {
            get { return this.Properties.GetIntegerValueProperty("REPEAT"); }
            set { this.Properties.SetIntegerValueProperty("REPEAT", value); }
        }
        /// <summary>
        /// Gets or sets attachment for  this alarm
        /// </summary>
        public string Attach
        {
            get
            {
                return this.Properties.GetUriValueProperty("ATTACH");
            }
            set
            {
                this.Properties.SetUriValueProperty("ATTACH", value);
            }
        }
        /// <summary>
        /// Gets/Sets description with default message, can be left empty
        /// with EMAIL action.
        /// </summary>
        public string Description
        {
            get
            {
                return this.Properties.GetTextValueProperty("DESCRIPTION");
            }
            set
            {
                this.Properties.SetTextValueProperty("DESCRIPTION", value);
            }
        }
        /// <summary>
        /// Gets/Sets subject of this alert, can be left empty for EMAIL action
        /// </summary>
        public string Summary
        {
            get
            {
                return this.Properties.GetTextValueProperty("SUMMARY");
            }
            set
            {
                this.Properties.SetTextValueProperty("SUMMARY", value);
            }
        }
        /// <summary>
        /// Gets/Sets time when Mozilla client last checked this alarm, which means
        /// alarm will trigger later.
        /// </summary>
        public DateTime LastAck
        {
            get
            {
                return this.Properties.GetDateTimeValueProperty("X-MOZ-LASTACK");
            }
            set
            {
                this.Properties.SetDateTimeValueProperty("X-MOZ-LASTACK", value);
            }
        }
        /// <summary>
        /// Gets/Sets time when Outlook has acknowledged alarm, which means
        /// alarm will trigger later.
        /// </summary>
        public DateTime Acknowledged
        {
            get { return this.Properties.GetDateTimeValueProperty("ACKNOWLEDGED"); }
            set { this.Properties.SetDateTimeValueProperty("ACKNOWLEDGED", value); }
        }
        #region IComponent Members
        #region ICloneable Members

        /// <summary>
        /// Creates copy of the alarm
        /// </summary>
        /// <returns>Alarm</returns>
		public override object Clone()
		{
			// Properties and nested components are cloned one by one, so the copy shares no
			// property objects with this alarm.
			var e = new Alarm();
			foreach (Property p in Properties)
				e.Properties.Add(p.Clone() as IProperty);
			foreach (Component x in Components)
				e.Components.Add(x.Clone() as Component);
			return e;
		}

        #endregion
        #endregion
    }
}
