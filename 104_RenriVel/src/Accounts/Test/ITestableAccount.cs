namespace RenriVel.Accounts.Test
{
    /// <summary>
    /// Account that can be tested via configuration testers.
    /// </summary>
    public interface ITestableAccount : IAccount
    {
        /// <summary>
        /// Tester able to check this account's protocol.
        /// </summary>
        IConfigurationTester GetConfigurationTester();
        /// <summary>
        /// Configuration to be tested, kept apart from the live one.
        /// </summary>
        IAccountConfiguration GetTestConfiguration();
        /// <summary>
        /// Applies a configuration that passed the test back to the account.
        /// </summary>
        void ApplyTestConfiguration(IAccountConfiguration configuration);
    }
}
