namespace DbRepair
{
    /// <summary>
    /// The repair tool's exit codes; the values are those of the backup tool's, so a wrapper reads
    /// both alike.
    /// </summary>
    public enum ResultCode
    {
        Success = 0,
        UserCancelled = 1,
        GeneralError = 2,
        WrongArguments = 4,
        DatabaseDirectoryDoesNotExist = 5,
    }
}
