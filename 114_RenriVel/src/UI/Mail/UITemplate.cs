/*
 * Wraps a stored Template so the mail UI can show and sort it. It adds UI-only state: an overwrite
 * flag, a checked flag and a list of type, email and id uses. Each setter raises PropertyChanged
 * so bound views refresh. Name, Priority, IsReadOnly and UniqueId read from the wrapped template.
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage.Application.Template;
using RenriVel.Settings;
using System.ComponentModel;

namespace RenriVel.UI.Mail;

public class UITemplate : IComparable<UITemplate>, INotifyPropertyChanged
{
    private Template template;
    private bool overwrite;
    private bool isChecked;
    private List<(SignatureTemplateType TemplateType, string Email, string Id)> useFor;

    public UITemplate(Template template)
    {
        this.template = template;
    }

    public Template Template => template;
    /// <summary>
    /// Read-only templates get a localized suffix, so the shown and sorted name can differ from
    /// template.Name.
    /// </summary>
    public string Name => template.AllowEdit ? template.Name : 
        $"{template.Name} ({Resources.UI.Mail.ReadOnly})";
    /// <summary>
    /// Writes go straight to the wrapped template and raise no PropertyChanged.
    /// </summary>
    public int Priority { get => template.Priority; set => template.Priority = value; }
    public bool IsReadOnly => !template.AllowEdit;

    public Guid UniqueId => template.UniqueId;

    public bool Overwrite
    {
        get => overwrite;
        set
        {
            if (value == overwrite)
            {
                return;
            }

            overwrite = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Overwrite)));
        }
    }

    public bool IsChecked
    {
        get => isChecked;
        set
        {
            if (value == isChecked)
            {
                return;
            }

            isChecked = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsChecked)));
        }
    }

    public List<(SignatureTemplateType TemplateType, string Email, string Id)> UseFor
    {
        get => useFor;
        set
        {
            // Only assigning a different list instance raises the event; changing the current list
            // in place does not.
            if (ReferenceEquals(useFor, value))
            {
                return;
            }

            useFor = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(UseFor)));
        }
    }
    
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Name has no setter, so views bound to it refresh only when this is called.
    /// </summary>
    public void NotifyNameChanged()
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Name)));
    }

    public int CompareTo(UITemplate other)
    {
        if (other == null)
        {
            return 0;
        }

        if (Priority != other.Priority)
        {
            // Priority sorts descending: with this at 5 and other at 3, 3.CompareTo(5) is -1, so
            // this comes first.
            return other.Priority.CompareTo(Priority);
        }
        else if (IsReadOnly != other.IsReadOnly)
        {
            // Read-only templates come before editable ones, because true compares above false.
            return other.IsReadOnly.CompareTo(IsReadOnly);
        }
        else
        {
            return string.Compare(Name, other.Name, StringComparison.CurrentCulture);
        }
    }
}
