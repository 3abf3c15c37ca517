/*
 * Validation attribute that checks any object's string form as an email address, using the
 * standard EmailAddressAttribute rules.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace RenriVel.Push.Api.Contracts.DataAnnotations;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
public sealed class EmailAddressObjectAttribute : DataTypeAttribute {
	private readonly EmailAddressAttribute emailAddress = new();
	public EmailAddressObjectAttribute() : base(DataType.EmailAddress) {}
	public override bool IsValid(object? value) {
		// A null value, or an object whose ToString returns null, passes, so absence is never
		// reported by this check.
		var address = value?.ToString();
		return address is null || this.emailAddress.IsValid(address);
	}
}
