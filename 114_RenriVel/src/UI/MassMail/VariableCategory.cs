/*
 * Wraps a display-name callback that runs on every read, so the shown name can change; ToString
 * returns it.
 */
using System;

namespace RenriVel.UI.MassMail;

public class VariableCategory
{
    private readonly Func<string> displayNameCallabck;

    public VariableCategory(Func<string> displayNameCallabck)
    {
        this.displayNameCallabck = displayNameCallabck;
    }

    public string DisplayName => this.displayNameCallabck();

    public override string ToString()
    {
        return DisplayName;
    }
}
