/*
 * Registers a sample add-in for the Office product named by the first argument, or Word when none
 * is given. It then prints the values written under the add-in's Office key and the ribbon XML
 * with the size of each image the ribbon names. Finally it unregisters the add-in and reports
 * whether the key still opens. Every read happens between Register and Unregister.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Win32;

namespace Valdafen.BoligX.Office.Common.Example
{
    /// <summary>A sample add-in, declared as the company's add-ins declare themselves.</summary>
    [ComVisible(true)]
    [Guid("3F6A2B1C-8D4E-4A7F-B5C2-9E0D1F2A3B4C")]
    [ProgId("ValdafenBolig4GenereltWordAddIn")]
    public class SampleAddIn
    {
    }

    /// <summary>Registers the sample add-in for an Office product, shows its ribbon and unregisters it.</summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string product = args.Length > 0 ? args[0] : "Word";
            // Rebuilds the HKLM path from the product and the add-in's product id, so the program
            // can read back what Register wrote and later check that Unregister removed it.
            string officeKey = string.Format(@"Software\Microsoft\Office\{0}\Addins\{1}", product, OfficeHelper.GetProductId<SampleAddIn>());

            OfficeHelper.Register<SampleAddIn>(product, typeof(SampleAddIn).GUID);
            Console.WriteLine("Registered under HKLM\\" + officeKey);
            // OpenSubKey returns null when the key is absent, and GetValue below would then throw.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(officeKey))
            {
                foreach (string name in new[] { "LoadBehavior", "FriendlyName", "Description" })
                {
                    Console.WriteLine("  {0} = {1}", name, key.GetValue(name));
                }
            }

            Console.WriteLine();
            Console.WriteLine(ResourceHelper.OfficeRibbon);
            // Visits every attribute named image on any element of the ribbon; going by the image
            // tests, GetImageResource throws InvalidOperationException for a name it does not
            // serve.
            foreach (XAttribute image in XDocument.Parse(ResourceHelper.OfficeRibbon).Descendants().Attributes("image"))
            {
                Image picture = OfficeHelper.GetImageResource(image.Value);
                Console.WriteLine("  {0}: {1}x{2}", image.Value, picture.Width, picture.Height);
            }

            OfficeHelper.Unregister<SampleAddIn>(product, typeof(SampleAddIn).GUID);
            Console.WriteLine();
            // Prints True only when the Office key can no longer be opened.
            Console.WriteLine("Unregistered; key gone: " + (Registry.LocalMachine.OpenSubKey(officeKey) == null));
        }
    }
}
