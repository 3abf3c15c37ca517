using RenriVel.Mobile.UI.Navigation;
using RenriVel.Mobile.Utils;

namespace RenriVel.Mobile.UI.Pages;

public class BaseContentPage : ContentPage, ISafeAreaView, IPageIOSSizeAnimationRunning
{
    private Thickness safeAreaInsets;
    Element? savedParent;

    public event EventHandler? Popped;

    public BaseContentPage()
    {
        // Outside Android the default background color is applied when the page is built.
        if(!OperatingSystem.IsAndroid())
            AppColors.WithDefaultBackgroundColor(this);
    }

    bool ISafeAreaView.IgnoreSafeArea => true; // using our DeviceArea for this, avoid getting Maui to fill us in with its calculations

    public Thickness SafeAreaInsets
    {
        get => safeAreaInsets;
        set
        {
            // Padding is only rebuilt when the insets really change, which avoids layout passes
            // for repeated equal values.
            if (safeAreaInsets != value)
            {
                safeAreaInsets = value;
                if (this is RenriVel.Mobile.UI.Navigation.IPageIOSAcceptBottomSafeArea)
                {
                    // parent router page will keep track of the bottom bar
                    Padding = new Thickness(value.Left, 0, value.Right, value.Bottom);
                }
                else
                {
                    // parent/device will keep track of the bottom bar
                    Padding = new Thickness(value.Left, 0, value.Right, 0);
                }
            }
        }
    }

    public virtual bool IOsKeyboardAnimationRunning { get; set; }
    public virtual bool IOsRotateAnimationRunning { get; set; }
    public virtual bool IOsKeyboardOrRotateAnimationRunning
    {
        get => IOsKeyboardAnimationRunning || IOsRotateAnimationRunning;
    }

    protected override void OnParentSet()
    {
        base.OnParentSet();
        // A null parent means the page was removed. Popped fires first, while the visual tree is
        // still intact for handlers.
        if (Parent == null)
        {
            Popped?.Invoke(this, EventArgs.Empty);
            // The saved parent is the previous one, since Parent is already null at this point. On
            // iOS, inside a NavigationPage, only the children are severed and the page itself
            // keeps its handler.
            if (OperatingSystem.IsIOS() && savedParent is NavigationPage)
            {
                // drop references to stop InputView and other controls, by being native bound, from causing GC loops / memory leaks
                foreach (var child in ((IVisualTreeElement)this).GetVisualChildren())
                    SeverVisualTreeChildren(child);
            }
            else
            {
                // since the entire app does not run within a UINavigationContainer, our normal lifecycle avoids leaks
                SeverVisualTreeChildren(this);
            }
        }
        // This is stored on every change so the next removal can tell which container held the
        // page.
        savedParent = Parent;
    }


    protected override void OnAppearing()
    {
        base.OnAppearing();
        var page = this as IPageWithStatusAndNavigationBarColor;
        var bottomBarColor = page != null ? page.BottomBarColor : ThemeColors.BottomBarBackground.GetColor();
        var statusBarColor = page != null ? page.StatusBarColor : AppColors.StatusbarBackground;
        App.PlatformUtils.BottomBarColor = bottomBarColor;
        App.PlatformUtils.StatusBarColor = statusBarColor;
    }

    internal static void SeverVisualTreeChildren(IVisualTreeElement element)
    {
        // Children are severed before their parent, so each handler is disconnected only after its
        // descendants.
        foreach (var child in element.GetVisualChildren())
            SeverVisualTreeChildren(child);
        // Clearing ItemsSource releases the collection, and any large image data in it, that the
        // native list chain would otherwise keep reachable.
        if (element is ItemsView itemsView)
        {
            // severe View.BindingContext / Handler.KnownWrappers -> iOS TableView -> .TableDelegate = WeakReference<UITableViewDelegate CollectionViewHandler2/ListViewRenderer.Controller> -> .Ref = CollectionViewHandler2 -> .VirtualView = CollectionView -> .ItemsSource = ObservableRangeCollection // byte[] downloaded images >1 MB of memory, etc !
            itemsView.ItemsSource = null;
        }
        if (element is VisualElement visualElement)
        {
            // cleans Handler.VirtualView + Handler.Renderer and some bound controls that were not being GC
            visualElement.Handler?.DisconnectHandler();
        }
    }
}
