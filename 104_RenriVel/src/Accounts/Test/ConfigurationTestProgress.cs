using RenriVel.Accounts;

namespace RenriVel.Accounts.Test
{
    /// <summary>Represents configuration test progress.</summary>
    public class ConfigurationTestProgress
    {
        /// <summary>Initializes new instance of <see cref="ConfigurationTestProgress"/> class.</summary>
        /// <param name="percent">Gets or sets Percent.</param>
        /// <param name="testingState">Gets or sets current testing state.</param>
        /// <param name="configuration">Gets or sets Configuration.</param>
        public ConfigurationTestProgress(int percent, TestingState testingState, IAccountConfiguration configuration)
        {
            // Percent is stored as given; the 0 to 100 range is not checked here.
            this.Percent = percent;
            this.State = testingState;
            // Configuration may refer to the candidate currently under test, so each progress
            // report carries its own state snapshot.
            this.Configuration = configuration;
        }

        /// <summary>Gets Percent (0 - 100).</summary>
        public int Percent { get; private set; }

        /// <summary>Gets current testing state.</summary>
        public TestingState State { get; private set; }

        /// <summary>Gets Configuration.</summary>
        public IAccountConfiguration Configuration { get; private set; }
    }
}
