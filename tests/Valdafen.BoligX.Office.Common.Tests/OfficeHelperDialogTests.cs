/*
 * Tests registration and error dialogs by running each call while a WinForms timer looks for an
 * open form, records its title and closes it. A null title means the call showed no dialog.
 * Registration must write the CLSID CodeBase values and the Office LoadBehavior, FriendlyName and
 * Description values. Unregistering removes the Office key, and a second Unregister shows nothing.
 * A type without a ProgId produces a dialog instead of an exception.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using Valdafen.BoligX.Office.Common.Properties;
using Xunit;

namespace Valdafen.BoligX.Office.Common.Tests
{
    /// <summary>
    /// Registration and every error dialog; one class, so that no two dialogs are open at once.
    /// </summary>
    public class OfficeHelperDialogTests
    {
        /// <summary>
        /// The last segment is the ProgId of the test SampleAddIn.
        /// </summary>
        private const string OfficeKey = @"Software\Microsoft\Office\Word\Addins\Valdafen.BoligX.Tests.SampleAddIn";

        /// <summary>Runs the action and returns the title of the dialog it showed, closing it; null when none.</summary>
        private static string DialogTitle(Action action)
        {
            string title = null;
            // A WinForms timer raises Tick through the thread's message loop, so it fires while
            // the action shows a modal dialog. Closing the form ends that loop and lets the action
            // return.
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // Only the first open form is read and closed.
                    if (Application.OpenForms.Count > 0)
                    {
                        title = Application.OpenForms[0].Text;
                        Application.OpenForms[0].Close();
                    }
                };
                timer.Start();
                action();
            }
            // The using block has already disposed the timer here, so it cannot close a form shown
            // later.
            return title;
        }

        [Fact]
        public void RegisterWritesTheKeysOfficeReadsAndUnregisterRemovesThem()
        {
            Guid guid = typeof(SampleAddIn).GUID;
            // Guid.ToString() gives lowercase hex, so it is upper-cased and wrapped in braces to
            // form the key name, for example CLSID\{5B0E4C1A-2F7D-4E8B-9C3A-6D1F0A2B3C4D}.
            string clsid = @"CLSID\{" + guid.ToString().ToUpper() + "}";
            string codeBase = typeof(SampleAddIn).Assembly.CodeBase;

            Assert.Null(DialogTitle(() => OfficeHelper.Register<SampleAddIn>("Word", guid)));

            using (RegistryKey inproc = Registry.ClassesRoot.OpenSubKey(clsid + @"\InprocServer32"))
            using (RegistryKey versioned = Registry.ClassesRoot.OpenSubKey(clsid + @"\InprocServer32\1.0.0.0"))
            using (RegistryKey office = Registry.LocalMachine.OpenSubKey(OfficeKey))
            {
                Assert.Equal(codeBase, inproc.GetValue("CodeBase"));
                Assert.Equal(codeBase, versioned.GetValue("CodeBase"));
                // The expected value is a boxed int 3, and the next line requires it to be stored
                // as a DWORD rather than a string.
                Assert.Equal(3, office.GetValue("LoadBehavior"));
                Assert.Equal(RegistryValueKind.DWord, office.GetValueKind("LoadBehavior"));
                Assert.Equal(ResourceHelper.ConstructFriendlyName("Word"), office.GetValue("FriendlyName"));
                Assert.Equal(string.Format(Resources.Common_Description, "Word"), office.GetValue("Description"));
            }

            // Registering again with false overwrites FriendlyName with the form that has no ESDH
            // part.
            OfficeHelper.Register<SampleAddIn>("Word", guid, false);
            using (RegistryKey office = Registry.LocalMachine.OpenSubKey(OfficeKey))
            {
                Assert.Equal(ResourceHelper.ConstructFriendlyName("Word", false), office.GetValue("FriendlyName"));
            }

            Assert.Null(DialogTitle(() => OfficeHelper.Unregister<SampleAddIn>("Word", guid)));
            Assert.Null(Registry.LocalMachine.OpenSubKey(OfficeKey));
            // Unregistering once the key is gone must still show no dialog.
            Assert.Null(DialogTitle(() => OfficeHelper.Unregister<SampleAddIn>("Word", guid)));
            // The test removes the CLSID tree itself; false keeps DeleteSubKeyTree from throwing
            // when the tree is already absent.
            Registry.ClassesRoot.DeleteSubKeyTree(clsid, false);
        }

        [Fact]
        public void RegisteringATypeWithoutProgIdShowsADialogInsteadOfThrowing()
        {
            // For a type without a ProgId, the dialog title is formatted with an empty name, so
            // the failure is caught and shown rather than thrown.
            Assert.Equal(string.Format(Resources.Common_ErrorMessage_Title_Register, string.Empty),
                         DialogTitle(() => OfficeHelper.Register<NoProgIdAddIn>("Word", Guid.NewGuid())));
            Assert.Equal(string.Format(Resources.Common_ErrorMessage_Title_Unregister, string.Empty),
                         DialogTitle(() => OfficeHelper.Unregister<NoProgIdAddIn>("Word", Guid.NewGuid())));
        }

        [Fact]
        public void ErrorDialogsAreTitledForTheAddInOrTheOutlookRibbon()
        {
            // The generic error dialog is titled with the type's product id, while the Outlook
            // ribbon error dialog uses a fixed resource title.
            Assert.Equal(ResourceHelper.ConstructProductId<SampleAddIn>(),
                         DialogTitle(() => OfficeHelper.ShowErrorDialog<SampleAddIn>(new Exception("boom"))));
            Assert.Equal(Resources.Outlook_Error_GetCustomUI,
                         DialogTitle(() => OfficeHelper.ShowGetCustomOutlookUiErrorDialog(new Exception("boom"))));
        }
    }
}
