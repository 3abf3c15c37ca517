/*
 * Regular-expression validation attribute that replaces the usual message with a fixed "The field
 * X is invalid." text, so the pattern never appears in errors.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RenriVel.Push.Api.Contracts.DataAnnotations;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
public class PushRegularExpressionAttribute : RegularExpressionAttribute {
	public PushRegularExpressionAttribute(string pattern) : base(pattern) {}
	public override string FormatErrorMessage(string name) => $"The field {name} is invalid.";
}
