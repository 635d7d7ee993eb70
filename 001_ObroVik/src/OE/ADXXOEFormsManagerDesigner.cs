/*
 * Design-time support for ADXOEFormsManager. On initialization it refuses placement unless the
 * root component's type is named ADXOEAddinModule. When a current project name is known, it also
 * refuses a second component of the same type in the container; either failure throws. It then
 * listens for component change notifications until disposed and reports the manager's items as
 * associated components.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms.Design;
using ObroVik.Extensions.Design;

namespace ObroVik.OE
{
	internal class ADXXOEFormsManagerDesigner : ComponentDesigner
	{
		#region Designer verbs

		public override System.ComponentModel.Design.DesignerVerbCollection Verbs
		{
			get
			{
				return dVerbs;
			}
		}
		/// <summary>
		/// Created empty, and no verbs are added, so the designer offers none.
		/// </summary>
		private System.ComponentModel.Design.DesignerVerbCollection dVerbs = new System.ComponentModel.Design.DesignerVerbCollection();

		#endregion

		#region Associated components

		public override ICollection AssociatedComponents
		{
			get
			{
				// Items are copied into a new list; the designer host treats them as belonging to
				// the manager, for example when it is copied or deleted.
				ArrayList components = new ArrayList(this.formsManager.Items.Count);
				foreach (ADXOEFormsCollectionItem item in this.formsManager.Items) 
				{
					components.Add(item);
				}

				return components;
			}
		}
		#endregion

		protected void onVerb(object sender, EventArgs e) { }

		protected void onAbout(object sender, EventArgs e) { }

		private ADXOEFormsManager formsManager;
		private IComponentChangeService iComponentChangeService;

		public ADXXOEFormsManagerDesigner()
		{ }

		private void CheckAddinModuleType(IDesignerHost idh)
		{
			string compName = string.Empty;
			// If the root component is missing, the exception is swallowed and the empty name
			// makes the check below fail.
			try
			{
				compName = idh.RootComponent.GetType().Name;
			}
			catch { compName = string.Empty; }

			if (!Globals.CompareOBDELIXStrings(compName, "ADXOEAddinModule"))
			{
				throw new Exception("It isn't possible to place the component here!" + "(" + compName + ")");
			}
		}

		private void CheckSecondComponent(IDesignerHost idh, ADXOEFormsManager formsManager)
		{
			OBDELIXSolutionUtilites obdelixSolutionUtilites = new OBDELIXSolutionUtilites();
			try
			{
				// The duplicate check runs only when a current project name is known.
				if (!(obdelixSolutionUtilites.CurrentProjectName == ""))
				{
					int flags = 0;
					// The manager being initialized is already sited in the container, so a count
					// of 2 means another one exists.
					for (int i = 0; i < idh.Container.Components.Count; i++)
					{
						System.Type type = formsManager.GetType();
						if (Globals.CompareOBDELIXStrings(idh.Container.Components[i].GetType().Name, type.Name))
						{
							flags ++;
							if (flags == 2)
								throw new Exception("It isn't possible to place second " + type.Name + " component!");
						}
					}
				}
			}
			finally
			{
				// Disposed in finally so it is released even when the check throws.
				obdelixSolutionUtilites.Dispose();
				obdelixSolutionUtilites = null;
			}
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			IDesignerHost idh = GetService(typeof(IDesignerHost)) as IDesignerHost;
			
			// The root check runs before the cast and the duplicate check, and both run before the
			// change-service subscription, so a rejected placement leaves no handler attached.
			CheckAddinModuleType(idh);

			this.formsManager = component as ADXOEFormsManager;

			CheckSecondComponent(idh, this.formsManager);
			
			iComponentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (iComponentChangeService != null) 
				iComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(ComponentPropertyChanged);
		}

		public void ComponentPropertyChanged(object sender, ComponentChangedEventArgs e)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (iComponentChangeService != null) 
			{
				// A new delegate over the same method and target compares equal, so this removes
				// the handler added in Initialize.
				iComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(ComponentPropertyChanged);
			}
			base.Dispose(disposing);
		}
	}
}
