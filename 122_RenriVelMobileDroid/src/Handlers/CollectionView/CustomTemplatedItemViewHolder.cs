/*
 * View holder for templated items that passes long presses from its CustomItemContentView to a
 * CollectionViewEx and filters taps. Both constructors install OnLongPress as the content view's
 * callback; one takes an explicit template and the other uses ItemsView.ItemTemplate. A click is
 * dropped while a long press is active or while the static AllowViewHolderClick is false.
 * Otherwise ItemTapped is raised before the base selection handling. The default selection colour
 * is turned off when the item's visual states set their own Selected background.
 */
using Android.Content;
using Android.Runtime;
using RenriVel.Mobile.UI.Behaviors;
using RenriVel.Mobile.UI.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Handlers.Items;
using System.Collections.Generic;

namespace RenriVel.Mobile.Droid.Handlers.CollectionView
{
    public class CustomTemplatedItemViewHolder : TemplatedItemViewHolder
    {
        /// <summary>
        /// Static, so clearing it stops clicks on every holder of this type at once.
        /// </summary>
        public static bool AllowViewHolderClick = true;

        private readonly CustomItemContentView _itemContentView;
        private readonly ItemsView _itemsView;

        public CustomTemplatedItemViewHolder(
            CustomItemContentView itemContentView, 
            ItemsView itemsView,
            DataTemplate template, 
            bool isSelectionEnabled = true)
            : base(itemContentView, template, isSelectionEnabled)
        {
            itemContentView.longPressed = OnLongPress;
            _itemContentView = itemContentView;
            _itemsView = itemsView;
        }

        public CustomTemplatedItemViewHolder(
            CustomItemContentView itemContentView,
            ItemsView itemsView,
            bool isSelectionEnabled = true)
            : base(itemContentView, itemsView.ItemTemplate, isSelectionEnabled)
        {
            itemContentView.longPressed = OnLongPress;
            _itemContentView = itemContentView;
            _itemsView = itemsView;
        }

        protected override void OnViewHolderClicked(int adapterPosition)
        {
            // longPressActivated stays true until after the touch dispatch that fired the long
            // press, so the click that follows the same press is ignored.
            if (_itemContentView.longPressActivated || !AllowViewHolderClick)
                return;

            (_itemsView as CollectionViewEx)?.OnItemTapped(_itemsView, new CollectionViewEx.ItemTappedEventArgsEx(this.View, null, this.View.BindingContext, -1));
            base.OnViewHolderClicked(adapterPosition);
        }

        public void OnLongPress()
        {
            if (_itemsView is CollectionViewEx itemsView)
                itemsView.OnItemLongPressed(_itemsView, new CollectionViewEx.ItemTappedEventArgsEx(this.View, null, this.View.BindingContext, -1));
        }

        protected override bool UseDefaultSelectionColor
        {
            get
            {
                // With no view yet, or no Selected state that sets a background, the base default
                // selection colour is used.
                return View == null || !IsUsingVSMForSelectionColor(View);
            }
        }
    
        /// <summary>
        /// Scans every group for a state named Selected. Returns true on the first setter that
        /// targets BackgroundColor by property name, or AnimateBgColor.ToColor with the same name
        /// and declaring type.
        /// </summary>
        bool IsUsingVSMForSelectionColor(View view)
        {
            IList<VisualStateGroup> groups = VisualStateManager.GetVisualStateGroups(view);

            for (int i = 0; i < groups.Count; i++)
            {
                VisualStateGroup group = groups[i];

                for (int j = 0; j < group.States.Count; j++)
                {
                    VisualState visualState = group.States[j];

                    if (visualState.Name != VisualStateManager.CommonStates.Selected)
                        continue;

                    // If there is a Setter referring to the BackgroundColor, we decide the user does not want the default setter
                    for (int k = 0; k < visualState.Setters.Count; k++)
                    {
                        Setter setter = visualState.Setters[k];

                        if (setter.Property.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
                            return true;
                        if (setter.Property.PropertyName == AnimateBgColor.ToColorProperty.PropertyName && setter.Property.DeclaringType == AnimateBgColor.ToColorProperty.DeclaringType)
                            return true;
                    }
                }
            }

            return false;
        }
    }
}
