/*
 * Supplies images for the Office add-in UI, and writes or removes the registry entries that let an
 * Office application find and load a COM add-in. Image lookups match a file name, ignoring case,
 * to an embedded resource, and GetImage turns that bitmap into an OLE picture through a private
 * AxHost subclass. Register and Unregister both take the add-in key name from the ProgIdAttribute
 * on the type argument. They then work under the given GUID in HKEY_CLASSES_ROOT and under the
 * Office Addins path in HKEY_LOCAL_MACHINE. Failures in either method are caught and shown in a
 * message box rather than rethrown.
 */
using System;
using System.Drawing;
using Microsoft.Win32;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Valdafen.BoligX.Office.Common.Properties;

namespace Valdafen.BoligX.Office.Common
{
    public static class OfficeHelper
    {
        /// <summary>
        /// {0} is filled with a product-specific part, for example "Word" gives
        /// "ValdafenBolig4GenereltWordAddIn".
        /// </summary>
        public const string LegacyRegistryNamePattern = "ValdafenBolig4Generelt{0}AddIn";

        /// <summary>
        /// {0} is the msProductName passed to Register or Unregister, and {1} is the ProgId;
        /// Register stores LoadBehavior, FriendlyName and Description under this key.
        /// </summary>
        private const string OfficeRegistryKey = @"Software\Microsoft\Office\{0}\Addins\{1}";
        private const string InprocRegistryKey = @"CLSID\{{{0}}}\InprocServer32{1}";
        private const string ProgrammableKey = @"CLSID\{{{0}}}\Programmable";

        public static Image GetImageResource(string imageName)
        {
            if (imageName == null)
            {
                throw new ArgumentNullException("imageName");
            }

            // Matching is on the lower-cased name, so "Workflow.PNG" returns the workflow
            // resource; an unlisted name falls through to the exception in the default branch.
            switch (imageName.ToLower())
            {
                case "indstillinger.png":
                    return Resources.indstillinger;
                case "workflow.png":
                    return Resources.workflow;
                case "arkivmappe.png":
                    return Resources.arkivMappe;
                case "arkivmappeplus.png":
                    return Resources.arkivMappePlus;
                case "kundeemne.png":
                    return Resources.Kundeemne;
                case "calender.png":
                    return Resources.calendar;
                case "column.png":
                    return Resources.column;
                case "danregnskab.png":
                    return Resources.danregnskab;
                case "data_connection.png":
                    return Resources.data_connection;
                case "data_refresh.png":
                    return Resources.data_refresh;
                case "document_plain_new.png":
                    return Resources.document_plain_new;
                case "form_blue.png":
                    return Resources.form_blue;
                case "fratil.png":
                    return Resources.fratil;
                case "help2.png":
                    return Resources.help2;
                case "table_sql.png":
                    return Resources.table_sql;
                case "view.png":
                    return Resources.view;
                case "unikbolig.ico":
                    // This is the only resource stored as an icon, so it is turned into a bitmap
                    // to give the same Image return type as the other cases.
                    return Resources.unikbolig.ToBitmap();
                default:
                    // The requested name is formatted into the resource message, so the caller can
                    // see which name had no match.
                    throw new InvalidOperationException(string.Format(Resources.OfficeHelper_GetImage_InvalidOperation, imageName));
            }
        }

        public static stdole.IPictureDisp GetImage(string imageName)
        {
            if (imageName == null)
            {
                throw new ArgumentNullException("imageName");
            }

            return PictureConverter.ImageToPictureDisp(GetImageResource(imageName));
        }

        public static void Register<TAssembly>(string msProductName, Guid typeGuid, bool includeEsdhInFrienlyName = true)
        {
            string productId = null;

            try
            {
                // The ProgId is read first and kept outside the try, so the catch can put it in
                // the dialog title; if this call throws, productId is still null when the title is
                // formatted.
                productId = GetProductId<TAssembly>();
                // CodeBase is the assembly's location as a URI, and it is written to both
                // InprocServer32 keys below.
                string codeBase = Assembly.GetAssembly(typeof(TAssembly)).CodeBase;
                RegistryKey registryKey =
                    Registry.ClassesRoot.CreateSubKey(string.Format(InprocRegistryKey,
                                                                    typeGuid.ToString().ToUpper(),
                                                                    "\\1.0.0.0"));

                if (registryKey != null)
                {
                    registryKey.SetValue("CodeBase", codeBase);
                    registryKey.Close();
                }

                registryKey = Registry.ClassesRoot.CreateSubKey(string.Format(InprocRegistryKey,
                                                                              typeGuid.ToString().ToUpper(),
                                                                    string.Empty));

                if (registryKey != null)
                {
                    registryKey.SetValue("CodeBase", codeBase);
                    registryKey.Close();
                }

                // An int passed to SetValue is stored as a REG_DWORD, so LoadBehavior gets a
                // numeric value, not a string.
                registryKey = Registry.LocalMachine.CreateSubKey(string.Format(OfficeRegistryKey, msProductName, productId));

                if (registryKey != null)
                {
                    registryKey.SetValue("LoadBehavior", 3);
                    registryKey.SetValue("FriendlyName", ResourceHelper.ConstructFriendlyName(msProductName, includeEsdhInFrienlyName));
                    registryKey.SetValue("Description", string.Format(Resources.Common_Description, msProductName));
                    registryKey.Close();
                }
            }
            catch (Exception ex)
            {
                ShowErrorDialog(ex, string.Format(Resources.Common_ErrorMessage_Title_Register, productId));
            }
        }

        public static void Unregister<TAssembly>(string msProductName, Guid typeGuid)
        {
            string productId = null;

            try
            {
                productId = GetProductId<TAssembly>();
                // Passing false to DeleteSubKey means a missing key raises no error, so running
                // Unregister when nothing is registered still succeeds.
                Registry.ClassesRoot.DeleteSubKey(
                    string.Format(ProgrammableKey, typeGuid.ToString().ToUpper()), false);
                Registry.LocalMachine.DeleteSubKey(
                    string.Format(OfficeRegistryKey, msProductName, productId), false);
            }
            catch (Exception ex)
            {
                // Unlike Register, this builds its message from Common_ErrorMessage_Detailed with
                // the exception message and a newline, not from ConstructErrorMessage.
                MessageBox.Show(
                    string.Format(Resources.Common_ErrorMessage_Detailed, ex.Message, Environment.NewLine),
                    string.Format(Resources.Common_ErrorMessage_Title_Unregister, productId),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        public static string GetProductId<TAssembly>()
        {
            // GetCustomAttribute returns null when the type has no ProgIdAttribute, so reading
            // Value then throws NullReferenceException; Register and Unregister catch that and
            // report it.
            return typeof(TAssembly).GetCustomAttribute<ProgIdAttribute>().Value;
        }

        public static void ShowErrorDialog<TAssembly>(Exception exception)
        {
            // The dialog title is the ProgId wrapped in the Common_ProductId format.
            ShowErrorDialog(exception, ResourceHelper.ConstructProductId<TAssembly>());
        }

        public static void ShowGetCustomOutlookUiErrorDialog(Exception exception)
        {
            ShowErrorDialog(exception, Resources.Outlook_Error_GetCustomUI);
        }

        private static void ShowErrorDialog(Exception exception, string title)
        {
            MessageBox.Show(
                ResourceHelper.ConstructErrorMessage(exception),
                title,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        /// <summary>
        /// Derives from AxHost only to reach its protected static GetIPictureDispFromPicture; the
        /// private constructor means no instance is ever created.
        /// </summary>
        private class PictureConverter : AxHost
        {
            private PictureConverter() : base(string.Empty)
            {
            }

            public static stdole.IPictureDisp ImageToPictureDisp(Image image)
            {
                return (stdole.IPictureDisp)GetIPictureDispFromPicture(image);
            }

            /// <summary>
            /// An icon goes through the same path as an image, by first being turned into a bitmap.
            /// </summary>
            public static stdole.IPictureDisp IconToPictureDisp(Icon icon)
            {
                return ImageToPictureDisp(icon.ToBitmap());
            }
        }
    }
}
