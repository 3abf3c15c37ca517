using System;

namespace RenriVel.Accounts.Test
{
    /// <summary>Represent configuration candidate.</summary>
    /// <typeparam name="TConfiguration">Configuration type.</typeparam>
    public class ConfigurationCandidate<TConfiguration>: IComparable<ConfigurationCandidate<TConfiguration>> where TConfiguration: IAccountConfiguration
    {
        private readonly TConfiguration configuration;
        private readonly int priority;

        /// <summary>Initializes new instance of <see cref="ConfigurationCandidate&lt;TConfiguration&gt;"/> class.</summary>
        /// <param name="configuration">Configuration.</param>
        /// <param name="priority">Pripority.</param>
        public ConfigurationCandidate(TConfiguration configuration, int priority)
        {
            this.configuration = configuration;
            this.priority = priority;
        }

        /// <summary>Gets configuration priority (higher priority is better).</summary>
        public int Priority
        {
            get
            {
                return this.priority;
            }
        }

        /// <summary>Gets configuration.</summary>
        public TConfiguration Configuration
        {
            get
            {
                return this.configuration;
            }
        }

        /// <summary>Compare current candidate to other candidate.</summary>
        /// <param name="other">Other candidate.</param>
        /// <returns>Difference between priorities.</returns>
        public int CompareTo(ConfigurationCandidate<TConfiguration> other)
        {
            // Reversed subtraction sorts higher priority first: priorities 5 and 2 give 2 - 5 = -3
            // for the 5 candidate. Very large opposite-sign priorities can overflow the
            // difference, and a null other throws.
            return other.Priority - this.Priority;
        }
    }
}
