/*
 * Exposes a shown widget's column, order and height, reading and writing them on the shared
 * repository item. Each setter updates the item in memory and then persists only that one named
 * field. It does this only once the item has an Oid.
 */
using RenriVel.Storage.Data;
using RenriVel.Storage.Widget.Data;

namespace RenriVel.Widget;

public class WidgetLocation
{
    private readonly IRepository<IWidgetRepositoryItem> widgetRepository;
    private readonly IWidgetRepositoryItem repositoryItem;

    public WidgetLocation(IRepository<IWidgetRepositoryItem> widgetRepository, IWidgetRepositoryItem repositoryItem)
    {
        this.widgetRepository = widgetRepository;
        this.repositoryItem = repositoryItem;
    }

    public int Column
    {
        get => repositoryItem.Column;
        set
        {
            repositoryItem.Column = value;
            // A default Oid means the item has not been stored yet. The new value then stays only
            // on the in-memory item.
            if (repositoryItem.Oid != default)
            {
                widgetRepository.ModifyItem(repositoryItem, "column");
            }
        }
    }

    public int Order
    {
        get => repositoryItem.Order;
        set
        {
            repositoryItem.Order = value;
            if (repositoryItem.Oid != default)
            {
                widgetRepository.ModifyItem(repositoryItem, "order");
            }
        }
    }
    
    public int Height
    {
        get => repositoryItem.Height;
        set
        {
            repositoryItem.Height = value;
            if (repositoryItem.Oid != default)
            {
                widgetRepository.ModifyItem(repositoryItem, "height");
            }
        }
    }
}
