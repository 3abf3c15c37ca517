/*
 * Names possible outcomes as fixed integer codes, with zero meaning success.
 */
namespace DbBackup
{
    public enum ResultCode
    {
        Success = 0,
        UserCancelled = 1,
        GeneralError = 2,
        RemotingError = 3,
        WrongArguments = 4,
        DatabaseDirectoryDoesNotExist = 5,
    }
}
