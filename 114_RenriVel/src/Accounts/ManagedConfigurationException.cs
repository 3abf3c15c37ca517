/*
 * Exception whose message formats the given issue into a localized managed-configuration resource
 * string.
 */
using System;
using RenriVel.Resources;

namespace RenriVel.Accounts;

public class ManagedConfigurationException(string issue) : Exception(string.Format(RenriVel.Resources.ManagedConfiguration.ManagedConfigurationException, issue))
{
}
