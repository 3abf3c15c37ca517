/*
 * An account that must log out through a cancellable asynchronous call.
 */
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel;

public interface ILogoutRequiredAccount
{
    Task Logout(CancellationToken cancellationToken);
}
