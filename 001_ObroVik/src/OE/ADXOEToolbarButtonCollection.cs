/*
 * Holds the buttons of a toolbar or of a button's submenu, with lookup by index, ID and tag.
 * Adding by tag and caption also creates the matching native button when the owner chain leads to
 * a toolbar, and refuses a third nesting level. Lookup by ID and the root search both walk the
 * child or owner chain recursively.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
    ///<summary>
    /// A collection of custom toolbar controls.
    ///</summary>
    [ComVisible(false)]
    [System.ComponentModel.Description("A collection of custom toolbar controls.")]
    [TypeConverter(typeof(ADXOEToolBarControlCollectionConverter))]
    [Editor(typeof(ADXOEToolBarControlCollectionEditor),
        typeof(System.Drawing.Design.UITypeEditor))]
    public class ADXOEToolbarButtonCollection : ADXOECustomControlCollection
    {
        internal ADXOEToolbarButtonCollection(object owner): base(owner)
        {
        }
        ///<summary>
        ///Gets the element from the ADXOEToolbarButtonCollection that corresponds to the specified index.
        ///</summary>
        public ADXOEToolbarButton this[int index]
        {
            get { return ((ADXOEToolbarButton)this.List[index]); }
        }
        ///<summary>
        /// Adds the specified control at runtime
        ///</summary>
        /// <param name="button">Specify a button to add</param>
        ///<returns>A control object</returns>
        public ADXOEToolbarButton Add(ADXOEToolbarButton button)
        {
            // A button already in the list is returned as is, so adding it twice keeps one entry;
            // null comes back only if IList.Add reports a negative index.
            if (this.List.Contains(button))
                return button;
            if (this.List.Add(button) >= 0)
                return button;
            return null;            
        }
        ///<summary>
        /// Adds the specified control at runtime.
        ///</summary>
        ///<param name="controlTag">
        /// An object that contains data to associate with the control.
        ///</param>
        ///<param name="caption">
        /// A control caption.
        ///</param>
        ///<returns>A control object</returns>
        public ADXOEToolbarButton Add(string controlTag, string caption)
        {
            // Adding by tag returns null whenever the root owner is an inspector toolbar.
            if (this.GetRoot(this) is ADXOEInspectorToolbar)
                return null;
            // Tags act as keys within this one collection: a match returns the existing button
            // unchanged, old caption included; child collections are not searched.
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ControlTag == controlTag)
                {
                    return this[i];
                }
            }
            object owner = this.GetRoot(this);
            // Depth example, toolbar > A > B: adding to A's collection passes because A's owner
            // collection belongs to the toolbar, while adding to B's throws because B's owner
            // collection belongs to button A.
            if (owner is ADXOECustomToolbar
                && this.Owner is ADXOEToolbarButton
                && ((ADXOEToolbarButton)this.Owner).OwnerCollection.Owner is ADXOEToolbarButton)
            {
                throw new Exception("Toolbar controls cannot have more than 2 levels!");
            }
            ADXOEToolbarButton tb = new ADXOEToolbarButton();
            // Owner, tag and caption are set before any native call, since CreateButton and
            // CreateSubButton read tb.Caption.
            tb.SetOwner(this);
            tb.ControlTag = controlTag;
            tb.Caption = caption;
            if (owner is ADXOEInspectorToolbar)
                ((ADXOEInspectorToolbar)owner).CheckInspectorObjects();
            // Native creation happens only under a toolbar root; under an explorer menubar root
            // the button is only added to the list.
            if (owner is ADXOECustomToolbar)
            {
                if (this.Owner is ADXOECustomToolbar)
                {
                    ADXOECustomToolbar duo = (ADXOECustomToolbar)this.Owner;
                    tb.CheckSeparator(duo.toolBarObj);
                    IOEButton btn = duo.toolBarObj.CreateButton(tb.Caption, string.Empty, string.Empty);
                    tb.SetProperties(btn);
                }
                if (this.Owner is ADXOEToolbarButton)
                {
                    ADXOEToolbarButton ths = (ADXOEToolbarButton)this.Owner;
                    tb.CheckSeparator(ths.oeButtonObj);
                    IOEButton btn = ths.oeButtonObj.CreateSubButton(tb.Caption, string.Empty, string.Empty);
                    tb.SetProperties(btn);
                }
            }
            if (this.List.Add(tb) >= 0)
                return tb;
            return null;
        }
        /// <summary>
        /// Depth-first: each button is checked before its children, so the first match in list
        /// order wins, and null comes back if no button in the tree has the ID.
        /// </summary>
        internal ADXOEToolbarButton IndexOf(int itemID)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ID == itemID)
                    return this[i];
                if (this[i].Controls.Count > 0)
                {
                    ADXOEToolbarButton button = (ADXOEToolbarButton)this[i].Controls.IndexOf(itemID);
                    if (button != null) 
                    {
                        return button;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the first toolbar or explorer menubar found going up through owning controls, or
        /// null when the chain ends at any other owner.
        /// </summary>
        private object GetRoot(ADXOECustomControlCollection collection)
        {
            if (collection.Owner is ADXOECustomToolbar)
                return collection.Owner;
            if (collection.Owner is ADXOEExplorerMenubar)
                return collection.Owner;
            if (collection.Owner is ADXOECustomControl)
                return GetRoot(((ADXOECustomControl)collection.Owner).OwnerCollection);
            return null;
        }
    }
}
