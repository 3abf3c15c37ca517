/*
 * Like VariableAction, but also receives the variable key as a character span.
 */
using System;

namespace RenriVel.UI.MassMail;

public delegate string VariableAction2(object o, ReadOnlySpan<char> key);
