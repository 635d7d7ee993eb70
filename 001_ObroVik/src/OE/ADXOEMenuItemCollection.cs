using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
    ///<summary>
    /// A collection of custom menubar controls.
    ///</summary>
    [ComVisible(false)]
    [System.ComponentModel.Description("A collection of custom menubar controls.")]
    [TypeConverter(typeof(ADXOEToolBarControlCollectionConverter))]
    [Editor(typeof(ADXOEToolBarControlCollectionEditor),
        typeof(System.Drawing.Design.UITypeEditor))]
    public class ADXOEMenuItemCollection : ADXOECustomControlCollection
    {
        /// <summary>
        /// Only code in this assembly can create the collection; the owner is the menubar or the
        /// menu item that holds it.
        /// </summary>
        internal ADXOEMenuItemCollection(object owner): base(owner)
        {
        }
        ///<summary>
        ///Gets the element from the ADXOEMenuItemCollection that corresponds to the specified index.
        ///</summary>
        public ADXOEMenuItem this[int index]
        {
            // A wrong index throws from the inner list; an element of another type would throw on
            // the cast.
            get { return ((ADXOEMenuItem)this.List[index]); }
        }
        ///<summary>
        /// Adds the specified control at runtime
        ///</summary>
        /// <param name="control">Specify a control to add</param>
        ///<returns>A control object</returns>
        public ADXOEMenuItem Add(ADXOEMenuItem control)
        {
            // Adding the same instance twice does nothing and returns it.
            if (this.List.Contains(control))
                return control;
            // A negative index from IList.Add means the item was not added, and then the method
            // returns null.
            if (this.List.Add(control) >= 0)
                return control;
            return null;
        }

        /// <summary>
        /// Depth-first search by ID through nested menu items; returns null when no ID matches.
        /// </summary>
        internal ADXOEMenuItem IndexOf(int itemID)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].ID == itemID)
                    return this[i];
                if (this[i].Controls.Count > 0)
                {
                    ADXOEMenuItem item = (ADXOEMenuItem)this[i].Controls.IndexOf(itemID);
                    if (item != null)
                    {
                        return item;
                    }
                }
            }
            return null;
        }
    }
}
