/*
 * Shows a date and time prompt asynchronously; the cancellation token is optional and defaults to
 * null.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Mobile.UI.UserDialogEx;

public interface IUserDialogEx
{
    Task<DateTimePromptResult> DateTimePromptAsync(DateTimePromptConfig config, CancellationToken? cancelToken = null);
}
