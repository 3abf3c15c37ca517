namespace RenriVel.Accounts
{
    /// <summary>
    /// The configuration of an account that sends and receives on its own (see
    /// <see cref="IStandaloneAccount"/>).
    /// </summary>
    public interface IStandaloneAccountConfiguration : IAccountConfiguration
    {
    }
}
