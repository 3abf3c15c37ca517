/*
 * Gives ControlToolStrip design-time support: "Add Button" and "Edit Items" verbs, plus smart-tag
 * lists that show two Appearance properties and repeat those verbs. "Edit Items" opens the Items
 * editor through EditorServiceContext. That private class serves as the editor's context and
 * editor service, hands dialogs to IUIService and routes change notifications to
 * IComponentChangeService. Everything here relies on Initialize having stored the tool strip.
 */
namespace RenriVel.Common.UI.Controls.ControlToolStrip {
  using System;
  using System.Collections;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using System.Windows.Forms.Design;
    
  public class ControlToolStripDesigner : ControlDesigner
  {
    private DesignerVerbCollection? verbs;
    private DesignerActionListCollection? actionLists;
    private ControlToolStrip? toolStrip;

    public override void Initialize(IComponent component)
    {
      base.Initialize(component);
      toolStrip = component as ControlToolStrip;
    }
    
    public override DesignerVerbCollection Verbs
    {
      get
      {
        if(verbs == null)
        {
          verbs = new DesignerVerbCollection();
          verbs.Add(new DesignerVerb("Add Button", new EventHandler(addButton)));
          verbs.Add(new DesignerVerb("Edit Items", new EventHandler(editItems)));
        }
        return verbs;
      }
    }
    
    /// <summary>
    /// Built once: a property list for the tool strip, then, if any verbs exist, a
    /// DesignerActionVerbList over a copied array of Verbs, so the verbs also appear as smart-tag
    /// links.
    /// </summary>
    public override DesignerActionListCollection ActionLists
    {
      get
      {
        if(actionLists == null)
        {
          actionLists = new DesignerActionListCollection();

          actionLists.Add(new ToolStripDesignerActionList(NullabilityExtensions.EnsureNotNull(toolStrip)));

          // add the verbs as a design action list
          var verbsCol = Verbs;

          if((verbsCol != null) && (verbsCol.Count > 0))
          {
            DesignerVerb[] verbs = new DesignerVerb[verbsCol.Count];

            verbsCol.CopyTo(verbs, 0);

            actionLists.Add(new DesignerActionVerbList(verbs));
          }
        }
        return actionLists;
      }
    }

    /// <summary>
    /// Runs only while a designer host is available. An InvalidOperationException from the edit is
    /// shown through IUIService, if there is one, rather than propagated.
    /// </summary>
    private void editItems(object? sender, EventArgs ea)
    {
      if((IDesignerHost?)GetService(typeof(IDesignerHost)) != null)
      {
        try
        {
          EditorServiceContext.EditValue(this, NullabilityExtensions.EnsureNotNull(toolStrip), "Items");
        }
        catch(InvalidOperationException ex)
        {
          (GetService(typeof(IUIService)) as IUIService)?.ShowError(ex.Message);
        }
      }
    }

    private void addButton(object? sender, EventArgs ea)
    {
      var host = (IDesignerHost?)GetService(typeof(IDesignerHost));
      if(host != null)
      {
        // Creating the button through the host sites and names it, and its Text starts as that
        // generated name.
        var button = (ControlToolStripButton)host.CreateComponent(typeof(ControlToolStripButton));
        button.Text = button.Name;
        NullabilityExtensions.EnsureNotNull(toolStrip).Items.Add(button);
      }
    }

    /// <summary>
    /// Passed to a UITypeEditor as both context and provider, so the editor can get services, raise
    /// change notifications for the target property and show modal dialogs.
    /// </summary>
    private class EditorServiceContext :
      IWindowsFormsEditorService, ITypeDescriptorContext, IServiceProvider
    {
        private readonly ComponentDesigner _designer;
        private IComponentChangeService? _componentChangeSvc;
        private readonly PropertyDescriptor? _targetProperty;

        /// <summary>
        /// With no property given, falls back to the component's default property, but only if its
        /// type implements ICollection; otherwise the target stays null.
        /// </summary>
        internal EditorServiceContext(ComponentDesigner designer, PropertyDescriptor? prop)
        {
            _designer = designer;
            _targetProperty = prop;
            if (prop is null)
            {
                prop = TypeDescriptor.GetDefaultProperty(designer.Component);
                if ((prop is not null) && typeof(ICollection).IsAssignableFrom(prop.PropertyType))
                {
                    _targetProperty = prop;
                }
            }
        }

        internal EditorServiceContext(ComponentDesigner designer) => _designer = designer;

        internal EditorServiceContext(
          ComponentDesigner designer,
          PropertyDescriptor? prop,
          string newVerbText)
          : this(designer, prop)
        {
            // Also adds a verb with the given text to the designer; the verb runs OnEditItems.
            _designer.Verbs.Add(new DesignerVerb(newVerbText, new EventHandler(OnEditItems)));
        }

      private IComponentChangeService ChangeService
      {
        get
        {
          if (_componentChangeSvc == null)
          {
                // Resolved once through this object's own GetService, which defers to the
                // component's site, and cached after that.
                _componentChangeSvc = (IComponentChangeService)((IServiceProvider)this).GetService(typeof(IComponentChangeService))!;
          }
          return _componentChangeSvc!;
        }
      }

        IContainer? ITypeDescriptorContext.Container => _designer.Component.Site?.Container;

        object ITypeDescriptorContext.Instance => _designer.Component;

        PropertyDescriptor? ITypeDescriptorContext.PropertyDescriptor => _targetProperty;

        void ITypeDescriptorContext.OnComponentChanged()
      {
          NullabilityExtensions.EnsureNotNull(ChangeService).OnComponentChanged(_designer.Component, _targetProperty, null, null);
      }

        /// <summary>
        /// Returns false when a checkout is cancelled, so the editor can drop the change. Any other
        /// CheckoutException is rethrown.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
      {
            try
            {
                NullabilityExtensions.EnsureNotNull(ChangeService).OnComponentChanging(_designer.Component, _targetProperty);
            }
            catch (CheckoutException coEx)
            {
                if (coEx == CheckoutException.Canceled)
                {
                    return false;
                }
                throw;
            }
            return true;
      }

        object? IServiceProvider.GetService(Type serviceType)
      {
        // Answers for itself as the context and editor service. Every other request goes to the
        // component's site, or gives null when the component is not sited.
        if (serviceType == typeof(ITypeDescriptorContext) || serviceType == typeof(IWindowsFormsEditorService))
        {
          return this;
        }
            return _designer.Component.Site?.GetService(serviceType);
      }

        void IWindowsFormsEditorService.CloseDropDown()
      {
      }

        void IWindowsFormsEditorService.DropDownControl(Control control)
      {
      }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
      {
        // Prefers IUIService for showing the dialog. Without it, the dialog is owned by the
        // component when that is an IWin32Window, and unowned otherwise.
        var uiSvc = (IUIService?)((IServiceProvider)this).GetService(typeof(IUIService));
            if (uiSvc is not null)
            {
                return uiSvc.ShowDialog(dialog);
            }
            return dialog.ShowDialog(_designer.Component as IWin32Window);
      }

    private void OnEditItems(object? sender, EventArgs e)
    {
      // Returns early when there is no target property or its value is null, and edits only when
      // the registered editor is a CollectionEditor.
      Object? collection = _targetProperty?.GetValue(_designer.Component);
      if (collection == null)
      {
            return;
      }
      if (TypeDescriptor.GetEditor(collection, typeof(UITypeEditor)) is CollectionEditor editor)
      {
            ((UITypeEditor)editor).EditValue(this, this, collection);
      }
    }

    /// <summary>
    /// Writes the edited value back only when the editor returned a different instance, so an
    /// in-place edit of the same collection is not reassigned. A CheckoutException from the write
    /// is ignored, and the editor's result is returned either way.
    /// </summary>
    public static object? EditValue(ComponentDesigner designer, object objectToChange, string propName)
    {
      var prop = TypeDescriptor.GetProperties(objectToChange)[propName]!;
      var context = new EditorServiceContext(designer, prop);
      var editor = prop.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
      var originalValue = prop.GetValue(objectToChange);
      var newValue = editor!.EditValue(context, context, originalValue);
      if (!ReferenceEquals(newValue, originalValue))
      {
        try
        {
          prop.SetValue(objectToChange, newValue);
        }
        catch (CheckoutException)
        {
        }
      }
      return newValue;
    }
  }

    /// <summary>
    /// The two properties read straight from the tool strip but write through its property
    /// descriptor rather than assigning directly. If the descriptor is not found, the write does
    /// nothing.
    /// </summary>
    private class ToolStripDesignerActionList : DesignerActionList
    {
        private readonly ControlToolStrip toolStrip;

        public ToolStripDesignerActionList(ControlToolStrip toolStrip) : base(toolStrip)
        {
            this.toolStrip = toolStrip;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection _items = new();

            _items.Add(new DesignerActionHeaderItem("Appearance"));

            // The first argument must name a property of this action list, which is how each item
            // binds to ItemsAlignment or MoreButtonKind.
            _items.Add(new DesignerActionPropertyItem("ItemsAlignment", "Items Alignment", "Appearance"));
            _items.Add(new DesignerActionPropertyItem("MoreButtonKind", "\"More\" Button", "Appearance"));
            
            return _items;
        }

        private PropertyDescriptor? GetPropertyByName(String propName)
            => TypeDescriptor.GetProperties(toolStrip)[propName];

        public ToolStripAlignment ItemsAlignment
        {
            get => toolStrip.ItemsAlignment;
            set => GetPropertyByName("ItemsAlignment")?.SetValue(toolStrip, value);
        }

        public MoreButtonVisibility MoreButtonKind
        {
            get => toolStrip.MoreButtonKind;
            set => GetPropertyByName("MoreButtonKind")?.SetValue(toolStrip, value);
        }
    }

    private class DesignerActionVerbList : DesignerActionList
    {
        private readonly DesignerVerb[] _verbs;
        
        public override bool AutoShow => false;

        public DesignerActionVerbList(DesignerVerb[] verbs) : base(null)
        { 
            _verbs = verbs;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            var actions = new DesignerActionItemCollection();
            
            // Filtering happens on each request, so only verbs that are visible, enabled and
            // supported at that moment become items.
            for(var i = 0; i < _verbs.Length; i++)
            {
                if(_verbs[i].Visible && _verbs[i].Enabled && _verbs[i].Supported)
                {
                    actions.Add(new DesignerActionVerbItem(_verbs[i]));
                }
            }
            return actions;
        }
    }

    /// <summary>
    /// Wraps one DesignerVerb as a smart-tag link in the "Verbs" category, taking its text and
    /// description from the verb.
    /// </summary>
    private class DesignerActionVerbItem : DesignerActionMethodItem
    {
        private readonly DesignerVerb _targetVerb;
        
        public override string Category => "Verbs";

        public override string Description => _targetVerb.Description;

        public override string DisplayName => _targetVerb.Text;

        public override string MemberName => string.Empty;

        /// <summary>
        /// Kept out of the designer verbs, since the same verb is already in Verbs.
        /// </summary>
        public override bool IncludeAsDesignerVerb => false;

        public DesignerActionVerbItem(DesignerVerb verb) :
            base(null!, null!, null!)
        {
            if (verb == null)
            {
                throw new ArgumentNullException();
            }
            _targetVerb = verb;
        }

        /// <summary>
        /// Runs the wrapped verb directly instead of looking up a method by member name, which is
        /// why the base receives nulls and MemberName is empty.
        /// </summary>
        public override void Invoke() => _targetVerb.Invoke();
    }
  }
}
