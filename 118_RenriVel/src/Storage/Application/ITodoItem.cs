/*
 * To-do item: editable summary and completion state, plus read-only due date, Date2 and DateOnly.
 */
using System;

namespace RenriVel.Storage.Application;

public interface ITodoItem : ICategorizableItem
{
	string Summary { get; set; }
	DateTime Due { get; }
	DateTime Date2 { get; }
	bool DateOnly { get; }
    bool IsCompleted { get; set; }
}
