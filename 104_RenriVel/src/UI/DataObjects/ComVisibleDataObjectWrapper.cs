/*
 * Adapts an IComVisibleDataObject to the WinForms IDataObject interface, so code that expects a
 * WinForms data object can use it. Every member passes its arguments straight to the wrapped
 * object and returns its result unchanged, with no conversion, caching or checks of its own.
 * Behavior on unknown formats or null data is therefore whatever the wrapped object does.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.UI.DataObjects;

/// <summary>
/// Wrapper allowing for IComVisibleDataObject by a WinForms control
/// </summary>
internal class ComVisibleDataObjectWrapper : IDataObject
{
    /// <summary>
    /// Set once in the constructor and never replaced; every read and write goes through it.
    /// </summary>
    private IComVisibleDataObject innerDataObject;

    /// <summary>
    /// No null check is made, so a null argument only fails on the first forwarded call, with a
    /// NullReferenceException.
    /// </summary>
    public ComVisibleDataObjectWrapper(IComVisibleDataObject innerDataObject)
    {
        this.innerDataObject = innerDataObject;
    }

    public object GetData(string format, bool autoConvert)
    {
        return innerDataObject.GetData(format, autoConvert);
    }

    public object GetData(string format)
    {
        return innerDataObject.GetData(format);
    }

    public object GetData(Type format)
    {
        return innerDataObject.GetData(format);
    }

    public bool GetDataPresent(string format, bool autoConvert)
    {
        return innerDataObject.GetDataPresent(format, autoConvert);
    }

    public bool GetDataPresent(string format)
    {
        return innerDataObject.GetDataPresent(format);
    }

    public bool GetDataPresent(Type format)
    {
        return innerDataObject.GetDataPresent(format);
    }

    public string[] GetFormats(bool autoConvert)
    {
        return innerDataObject.GetFormats(autoConvert);
    }

    public string[] GetFormats()
    {
        return innerDataObject.GetFormats();
    }

    public void SetData(string format, bool autoConvert, object data)
    {
        innerDataObject.SetData(format, autoConvert, data);
    }

    public void SetData(string format, object data)
    {
        innerDataObject.SetData(format, data);
    }

    public void SetData(Type format, object data)
    {
        innerDataObject.SetData(format, data);
    }

    public void SetData(object data)
    {
        innerDataObject.SetData(data);
    }
}
