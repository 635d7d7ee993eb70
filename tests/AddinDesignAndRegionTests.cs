using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Microsoft.Win32;
using ObroVik.Extensions;
using ObroVik.OE;
using Xunit;

namespace Tests
{
    /// <summary>001's region sizes, the keyboard hook's key messages, and a design-time converter and editor.</summary>
    public class AddinDesignAndRegionTests
    {
        private sealed class RegionForm : OBDELIXForm
        {
        }

        private sealed class Context : ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
        {
            public IContainer Container => null;
            public object Instance => this;
            public PropertyDescriptor PropertyDescriptor => null;
            public bool OnComponentChanging() => true;
            public void OnComponentChanged() { }
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;
            public void CloseDropDown() { }
            public void DropDownControl(Control control) => ((CheckedListBox)control).SetItemChecked(0, true);
            public DialogResult ShowDialog(Form dialog) => DialogResult.None;
        }

        private static ObdelixFormRegion Region(OBDELIXForm form)
        {
            var region = new ObdelixFormRegion(form);
            region.Initialize();
            return region;
        }

        [Fact]
        public void RegionSizesAreKeptPerLayoutInTheRegistry()
        {
            Registry.CurrentUser.DeleteSubKeyTree(OBDELIXForm.RegionsRegistryKey + typeof(RegionForm).FullName, false);
            using (var form = new RegionForm { Width = 210, Height = 300 })
            {
                form.fItemType = (int)ObdelixItemType.OlMail;
                form.fObdelixLayout = OBDELIXWindowLayout.Left;
                ObdelixFormRegion left = Region(form);
                Assert.Equal(210, left.Size);
                Assert.Equal(ObdelixRegionState.ssNormal, left.State);

                left.Store(333, ObdelixRegionState.ssMinimize);
                Assert.Equal(333, Region(form).Size);
                Assert.Equal(ObdelixRegionState.ssMinimize, Region(form).State);

                form.fObdelixLayout = OBDELIXWindowLayout.Top;
                ObdelixFormRegion top = Region(form);
                Assert.Equal(300, top.Size);
                top.Store(120, (ObdelixRegionState)7);
                Assert.Equal(ObdelixRegionState.ssNormal, Region(form).State);
            }
        }

        [Fact]
        public void HookTurnsKeyFlagsIntoKeyMessages()
        {
            Assert.Equal(0x100, OBDELIXKeyboardHook.KeyMessage(0));
            Assert.Equal(0x101, OBDELIXKeyboardHook.KeyMessage(unchecked((int)0x80000000)));
            Assert.Equal(0x104, OBDELIXKeyboardHook.KeyMessage(0x20000000));
            Assert.Equal(0x105, OBDELIXKeyboardHook.KeyMessage(unchecked((int)0xA0000000)));
        }

        [Fact]
        public void ItemTypesConverterJoinsAndSplitsTheFlags()
        {
            var converter = new OBDELIXOeInspectorItemTypesConvertor();
            Assert.Equal("Read;Compose", converter.ConvertTo(null, null, ADXOEInspectorItemTypes.Read | ADXOEInspectorItemTypes.Compose, typeof(string)));
            Assert.Equal(ADXOEInspectorItemTypes.Read | ADXOEInspectorItemTypes.Compose, converter.ConvertFrom(null, null, " compose ;read;x"));
        }

        [Fact]
        public void ExplorerItemTypesEditorMapsTheTickToTheFlag()
        {
            var context = new Context();
            Assert.Equal(ADXOEExplorerItemTypes.Mail, new ADXXOeExplorerItemTypesEditor().EditValue(context, context, ADXOEExplorerItemTypes.Unknown));
        }
    }
}
