/*
 * Moves the editing caret out from beside an empty element whose id is "signature" in an MSHTML
 * editor. Assigning EditorControl hooks the control's DocumentComplete and Disposed events, and
 * document completion casts the document to the markup, display and service-provider interfaces
 * and registers this object as an edit designer. MSHTML then calls PreHandleEvent and
 * PostHandleEvent for editor events, and both run MoveToLeftmostElement, which reads the markup
 * left of the caret and, on a match, walks left and moves the caret there. The service fields are
 * set only by DocumentComplete, so the designer callbacks depend on it having run first.
 */
using System;
using HtmlInterop;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.ConsultingServices.HtmlEditor;

namespace Microsoft.ConsultingServices
{
  public class PositionCorrector : IHTMLEditDesigner
  {
    private HtmlEditorControl editorControl;
    private IMarkupServices markupServices;
    private IDisplayServices displayServices;

    /// <summary>
    /// Gets or sets the <see cref="HtmlEditorControl"/> this manager should be associated with.
    /// </summary>
    public HtmlEditorControl EditorControl
    {
      get { return this.editorControl; }
      set
      {
        // The old control is unhooked first, so replacing or clearing the property leaves no
        // handlers on it.
        if (this.editorControl != null)
        {
          this.editorControl.DocumentComplete -= new EventHandler(this.editorControl_DocumentComplete);
          this.editorControl.Disposed -= new EventHandler(this.editorControl_Disposed);
        }

        this.editorControl = value;
        if (this.editorControl != null)
        {
          this.editorControl.DocumentComplete += new EventHandler(this.editorControl_DocumentComplete);
          this.editorControl.Disposed += new EventHandler(this.editorControl_Disposed);

          // An already loaded document raises no further DocumentComplete, so registration runs at
          // once.
          if (this.editorControl.document != null)
          {
            this.editorControl_DocumentComplete(this.editorControl, EventArgs.Empty);
          }
        }
      }
    }

    void editorControl_Disposed(object sender, EventArgs e)
    {
      this.EditorControl = null;
    }

    private void editorControl_DocumentComplete(object sender, EventArgs e)
    {
      try
      {
        this.markupServices = (IMarkupServices)this.editorControl.document;
        this.displayServices = (IDisplayServices)this.editorControl.document;

        IOleServiceProvider serviceProvider = (IOleServiceProvider)this.editorControl.document;

        Guid IID_IHTMLEditServices = new Guid("3050f663-98b5-11cf-bb82-00aa00bdce0b");

        IntPtr htmlEditServicesPtr;
        Guid SID_SHTMLEditServices = new Guid("3050f7f9-98b5-11cf-bb82-00aa00bdce0b");

        // QueryService hands back a raw pointer holding its own reference, which Marshal.Release
        // below drops once the managed wrapper exists.
        serviceProvider.QueryService(ref SID_SHTMLEditServices, ref IID_IHTMLEditServices, out htmlEditServicesPtr);

        IHTMLEditServices htmlEditServices = (IHTMLEditServices)Marshal.GetObjectForIUnknown(htmlEditServicesPtr);

        htmlEditServices.AddDesigner(this);

        Marshal.Release(htmlEditServicesPtr);
      }
      catch (InvalidCastException)
      {
        // A document that lacks one of these interfaces fails the cast, and the control is
        // detached instead.
        this.EditorControl = null;
      }
    }

    private static string HtmlElementToString(IHTMLElement element)
    {
      if (element == null)
        return string.Empty;
      return string.Format("{0}", element.outerHTML);
    }

    private bool MoveToLeftmostElement(IHTMLEventObj2 eventObj)
    {
      IHTMLCaret caret;
      this.displayServices.GetCaret(out caret);

      IDisplayPointer pointer;
      this.displayServices.CreateDisplayPointer(out pointer);

      IMarkupPointer markupPointer;
      this.markupServices.CreateMarkupPointer(out markupPointer);

      caret.MoveDisplayPointerToCaret(pointer);
      caret.MoveMarkupPointerToCaret(markupPointer);

      try
      {
        int context;
        int contextDepth = -1;
        IHTMLElement element;
        string content;

        // Passing false only reads what lies left of the caret; the pointer does not move.
        markupPointer.Left(false, out context, out element, ref contextDepth, out content);
        markupPointer.SetGravity(_POINTER_GRAVITY.POINTER_GRAVITY_Left);
        if (context == 3 && element != null && String.Equals(element.id, "signature", StringComparison.OrdinalIgnoreCase) && string.IsNullOrEmpty(element.innerHTML))
        {

          // Steps left one item at a time until the reported context is 1, 2 or 4.
          do
          {
            markupPointer.Left(true, out context, out element, ref contextDepth, out content);
          }
          while (context != 1 && context != 2 && context != 4);

          markupPointer.Left(false, out context, out element, ref contextDepth, out content);

          // A br element reported with context 4 is stepped over too, so the caret lands before
          // that line break.
          if (context == 4 && element != null && element.tagName.Equals("br", StringComparison.OrdinalIgnoreCase))
            markupPointer.Left(true, out context, out element, ref contextDepth, out content);

          // The event now names the element reached, not the one at the old caret position.
          eventObj.SrcElement = element;
          eventObj.ToElement = element;

          pointer.MoveToMarkupPointer(markupPointer, null);
          pointer.SetDisplayGravity(_POINTER_DISPLAY_GRAVITY.POINTER_DISPLAY_GRAVITY_Right);

          caret.MoveCaretToPointer(pointer, true, CARET_DIRECTION.CARET_DIRECTION_INDETERMINATE);
          return true;
        }
      }
      catch (COMException exc)
      {
        // Failures are only traced; the method returns false and the caret stays where it was.
        Trace.WriteLine($"MOVE EXCEPTION: {exc.StackTrace}");
      }
      catch (Exception exc)
      {
        Trace.WriteLine($"MOVE FEXCEPTION: {exc.StackTrace}");
      }
      return false;
    }



    #region IHTMLEditDesigner Members

    /// <summary>
    /// Returning 1 (S_FALSE) lets MSHTML continue its default handling, as in every designer method
    /// here.
    /// </summary>
    int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
    {
      this.MoveToLeftmostElement((IHTMLEventObj2)pIEventObj);
      return 1;
    }

    int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
    {
      IHTMLEventObj2 pEvtObj2 = (IHTMLEventObj2)pIEventObj;
      // Running again after default handling also corrects a caret that the event itself moved.
      this.MoveToLeftmostElement((IHTMLEventObj2)pIEventObj);

      return 1;
    }

    /// <summary>
    /// Accelerators and post-event notifications are left entirely to MSHTML.
    /// </summary>
    int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
    {
      return 1;
    }

    int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
    {
      return 1;
    }



    #endregion
  }
}
