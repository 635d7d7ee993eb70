/*
 * Design-time collection editor for toolbar buttons and menu items. The constructor picks the item
 * type the Add button creates; EditValue sets a read-only flag for menubar collections and hands
 * nested collections to a fresh editor instance when its own form is already open.
 * CreateCollectionForm then relabels the standard form, disables adding and removing when
 * read-only, and leaves a single Close button.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;

namespace ObroVik.OE
{
    internal class ADXOEToolBarControlCollectionEditor : CollectionEditor
    {
        private Type[] types;
        private CollectionForm collectionForm;
        private Type collectionType;
        private bool readOnly = false;
        public ADXOEToolBarControlCollectionEditor(Type type)
            : base(type)
        {
            this.collectionType = type;
            // ADXOEToolbarButtonCollection gets ADXOEToolbarButton items; every other collection
            // type gets ADXOEMenuItem.
            if (type == typeof(ADXOEToolbarButtonCollection))
                types = new Type[] { typeof(ADXOEToolbarButton) };
            else
                types = new Type[] { typeof(ADXOEMenuItem) };
        }
        protected override Type[] CreateNewItemTypes()
        {
            return types;
        }
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Set before base.EditValue builds the form, because CreateCollectionForm reads this
            // flag.
            if ((value is ADXOECustomControlCollection) && (value as ADXOECustomControlCollection).Owner is ADXOECustomMenubar)
            {
                readOnly = true;
            }
            // A visible form means a nested collection is being opened from inside the open
            // editor; under a toolbar root that nesting is refused, otherwise a new editor
            // instance handles it.
            if (this.collectionForm != null && this.collectionForm.Visible)
            {
                object owner = this.GetRoot(value);
                if (owner is ADXOECustomToolbar)
                {
                    MessageBox.Show("Toolbar controls cannot have more than 2 levels!", "Add-in Express 2008 .NET for Outlook Express", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return null;
                }

                ADXOEToolBarControlCollectionEditor uce = new ADXOEToolBarControlCollectionEditor(this.collectionType);
                return uce.EditValue(context, provider, value);// recursive call, but from new collection editor instance
            }
            return base.EditValue(context, provider, value);
        }
        protected override CollectionForm CreateCollectionForm()
        {
            this.collectionForm = base.CreateCollectionForm();
            Form host = this.collectionForm;
            host.Text = "OBDELIXToolBarControl Collection Editor";
            // Relies on the standard collection form's first child being its layout panel and on
            // the child names matched below.
            Control layoutPanel = host.Controls[0];
            foreach (Control c in layoutPanel.Controls)
            {
                switch (c.Name)
                {
                    case "membersLabel":
                        c.Text = "Controls";
                        break;
                    case "addRemoveTableLayoutPanel":
                        c.Enabled = !this.readOnly;
                        break;
                    case "okCancelTableLayoutPanel":
                        TableLayoutControlCollection controls = (TableLayoutControlCollection)c.Controls;

                        int width = c.Width;
                        Control ok = c.Controls[0];
                        Control cancel = c.Controls[1];

                        ok.Text = "Close";
                        cancel.Visible = false;

                        // Removing and re-adding swaps the columns, putting Close in column 1 and
                        // the hidden Cancel in column 0; the width is saved first and put back
                        // afterwards.
                        controls.Remove(ok);
                        controls.Remove(cancel);

                        controls.Add(ok, 1, 0);
                        controls.Add(cancel, 0, 0);

                        c.Width = width;

                        break;

                }
            }
            host.FormBorderStyle = FormBorderStyle.SizableToolWindow;

            return this.collectionForm;
        }
        /// <summary>
        /// While a collection's owner is a control, climbs to the collection holding that control,
        /// returning the first owner that isn't a control.
        /// </summary>
        private object GetRoot(object collection)
        {
            if ((collection as ADXOECustomControlCollection).Owner is ADXOECustomControl)
                return GetRoot(((ADXOECustomControl)(collection as ADXOECustomControlCollection).Owner).OwnerCollection);
            return (collection as ADXOECustomControlCollection).Owner;
        }

    }
}
