/*
 * Wraps one widget repository item and exposes its name, title, properties, type and visibility. A
 * pattern is either built from an existing item plus its repository, or created standalone with no
 * repository until WidgetList attaches one. Setters write through to the repository field by field
 * once the item has an Oid. A column of -1 means hidden, which drives both Enabled and whether
 * Location exists.
 */
using RenriVel.Storage.Data;
using RenriVel.Storage.Widget;
using RenriVel.Storage.Widget.Data;

namespace RenriVel.Widget;

public class WidgetPattern
{
    internal IRepository<IWidgetRepositoryItem> WidgetRepository;
    internal IWidgetRepositoryItem RepositoryItem;

    public WidgetPattern(IRepository<IWidgetRepositoryItem> widgetRepository, IWidgetRepositoryItem repositoryItem)
    {
        WidgetRepository = widgetRepository;
        RepositoryItem = repositoryItem;
    }

    /// <summary>
    /// The item starts hidden with column -1, order 0 and height 0, and no repository is set here.
    /// </summary>
    public WidgetPattern(string name, string title, WidgetType type, string properties)
    {
        RepositoryItem = new WidgetRepositoryItem(name, type, title, properties, -1, 0, 0);
    }

    private WidgetLocation? location;
    
    public WidgetLocation? Location
    {
        get
        {
            // The location is created lazily, only while the widget is shown, and then cached. It
            // shares the same item, so changes through either object are seen by both.
            if (location == null && RepositoryItem.Column != -1)
            {
                location = new WidgetLocation(
                    WidgetRepository,
                    RepositoryItem);
            }
            
            return location;
        }
    }
    
    public WidgetType Type => RepositoryItem.Type;

    public string Title
    {
        get => RepositoryItem.Title;
        set
        {
            RepositoryItem.Title = value;
            if (RepositoryItem.Oid != default)
            {
                WidgetRepository.ModifyItem(RepositoryItem, "title");
            }
        }
    }

    public string Name
    {
        get => RepositoryItem.Name;
        set
        {
            RepositoryItem.Name = value;
            if (RepositoryItem.Oid != default)
            {
                WidgetRepository.ModifyItem(RepositoryItem, "name");
            }
        }
    }

    public string Properties
    {
        get => RepositoryItem.Properties;
        set
        {
            RepositoryItem.Properties = value;
            if (RepositoryItem.Oid != default)
            {
                WidgetRepository.ModifyItem(RepositoryItem, "properties");
            }
        }
    }

    /// <summary>
    /// Shown and enabled are the same state here: any column other than -1 counts as enabled.
    /// </summary>
    public bool Enabled => RepositoryItem.Column != -1;

    public void ShowPattern(int column, int order)
    {
        RepositoryItem.Column = column;
        RepositoryItem.Order = order;
        // Every call resets the height to 500, even when the widget was already shown with another
        // height.
        RepositoryItem.Height = 500;
        
        if (RepositoryItem.Oid != default)
        {
            // All three fields go in one modify call, rather than one call per field as the
            // property setters do.
            WidgetRepository.ModifyItem(
                RepositoryItem, 
                new[] { "column",
                "order",
                "height" }
                );
        }
    }

    public void HidePattern()
    {
        RepositoryItem.Column = -1;
        if (RepositoryItem.Oid != default)
        {
            WidgetRepository.ModifyItem(
                RepositoryItem, 
                "column"
            );
        }
        
        // The cache is cleared so that Location returns null while hidden, and gets a fresh object
        // on the next show.
        location = null;
    }

    public override string ToString()
    {
        return Name;
    }

    public override bool Equals(object? obj)
    {
        if (obj is WidgetPattern pattern)
        {
            // Two patterns are equal when their items share an Oid. Two unsaved patterns that both
            // hold the default Oid therefore compare equal.
            return pattern.RepositoryItem.Oid.Equals(RepositoryItem.Oid);
        }

        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public static bool operator ==(WidgetPattern? a, WidgetPattern? b)
    {
        if (a is null && b is null)
        {
            return true;
        }
        
        if (a is null || b is null)
        {
            return false;
        }
        
        // Both sides are non-null here, so this falls to the Oid comparison in Equals.
        return a.Equals(b);
    }
    
    public static bool operator !=(WidgetPattern? a, WidgetPattern? b)
    {
        return !(a == b);
    }
}
