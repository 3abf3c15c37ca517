/*
 * A configuration that can produce a copy of itself as an account configuration.
 */
using RenriVel.Collections;
using System.ComponentModel;

namespace RenriVel;

public interface IClonableConfiguration : RenriVel.Accounts.IAccountConfiguration, INotifyPropertyChanged, RenriVel.Sync.IEmSyncEntity
{
	RenriVel.Accounts.IAccountConfiguration Clone();
}
