/*
 * Validation attribute for collections: the value must be a non-null enumerable whose items are
 * all non-null, and an empty collection passes only when allowEmpty is set.
 */
using System;
using System.Collections;
using System.ComponentModel.DataAnnotations;

namespace RenriVel.Push.Api.Contracts.DataAnnotations;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
public class MembersNotNullAttribute : ValidationAttribute {
	private bool allowEmpty;
	public MembersNotNullAttribute(bool allowEmpty = false) => this.allowEmpty = allowEmpty;
	public override bool IsValid(object? value) {
		if (value is null) {
			return false;
		}
		// A non-enumerable value fails, but a string counts as enumerable and its characters are
		// never null.
		if (value is not IEnumerable items) {
			return false;
		}
		bool isEmpty = true, isValid = true;
		foreach (var item in items) {
			isEmpty = false;
			if (item is null) {
				isValid = false;
				break;
			}
		}
		// Examples: [a, null] gives false at the first null, [] gives allowEmpty, and [a] gives
		// true.
		return isEmpty ? this.allowEmpty : isValid;
	}
}
