/*
 * Drop-down property-grid editor for InspectorBarType: a two-item CheckedListBox mirrors the
 * MailRead and MailCompose flags and is shown through the designer's editor service, and the
 * checked items are combined back into the returned value.
 */
namespace ObroVik.OE
{
  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.Windows.Forms.Design;
  using System.Windows.Forms;

  internal class ADXOEToolbarTypeEditor : UITypeEditor
	{
    private IWindowsFormsEditorService edSvc;
    private CheckedListBox listBox;

    public ADXOEToolbarTypeEditor()
    {
      // Item positions matter: index 0 stands for MailRead and index 1 for MailCompose, and
      // EditValue relies on this order.
      listBox = new CheckedListBox();
      listBox.BorderStyle = BorderStyle.None;
      listBox.BeginUpdate();
      listBox.Items.Add("MailRead");
      listBox.Items.Add("MailCompose");
      listBox.EndUpdate();
    }

    /// <summary>
    /// If the context, instance, provider or editor service is missing, the incoming value is
    /// returned unchanged.
    /// </summary>
    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      // retrieve the current state
      if (context != null && context.Instance != null && provider != null)
      {
        try
        {
          edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
          if (edSvc != null)
          {
            InspectorBarType stateIndex = (InspectorBarType) value;

            // update the GUI to reflect the state
            listBox.SetItemCheckState(0, ((stateIndex & InspectorBarType.MailRead) == InspectorBarType.MailRead ? CheckState.Checked : CheckState.Unchecked));
            listBox.SetItemCheckState(1, ((stateIndex & InspectorBarType.MailCompose) == InspectorBarType.MailCompose ? CheckState.Checked : CheckState.Unchecked));

            // display the GUI to get a new value 
            edSvc.DropDownControl(listBox);

            // get the new value and return
            stateIndex = InspectorBarType.Unspecified;
            // After the drop-down closes, the flags are rebuilt from scratch, so unchecking both
            // items yields Unspecified.
            if (listBox.GetItemCheckState(0) == CheckState.Checked)
            {
              stateIndex |= InspectorBarType.MailRead;
            }
            if (listBox.GetItemCheckState(1) == CheckState.Checked)
            {
              stateIndex |= InspectorBarType.MailCompose;
            }
            value = stateIndex;
          }
        }
        catch (Exception ex)
        {
          // Any failure is reported in a message box and the original value is returned, because
          // value is replaced only after both flags have been read.
          MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Stop);
        }
      }
      return value;
    }

    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      if (context != null && context.Instance != null)
      {
        // The drop-down style is offered only when an instance is being edited; otherwise the base
        // style applies.
        return UITypeEditorEditStyle.DropDown;
      }
      return base.GetEditStyle(context);
    }
  }
}
