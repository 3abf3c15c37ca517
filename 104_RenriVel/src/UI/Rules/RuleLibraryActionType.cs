/*
 * Actions a rule library entry can perform: add a tag, flag, or pin.
 */
namespace RenriVel.UI.Rules;

internal enum RuleLibraryActionType
{
	AddTag,
	Flag,
	Pin
}
