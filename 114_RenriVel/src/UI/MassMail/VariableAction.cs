/*
 * Computes a mass-mail variable's text from a given object.
 */
namespace RenriVel.UI.MassMail;

public delegate string VariableAction(object o);
