using System;
using System.IO;
using System.Threading.Tasks;

namespace RenriVel.UI.Mail
{
    /// <summary>
    /// Display information of a text part that may hold inline PGP blocks: the content stream in
    /// which each block is replaced by what the callback makes of its text (e.g. the decrypted text).
    /// </summary>
    public interface IInlinePgpDisplayInformation : IDisplayInformation
    {
        Stream GetContentStreamAndPgpBlocks(Func<string, Task<string>> pgpTextCallback);
    }
}
