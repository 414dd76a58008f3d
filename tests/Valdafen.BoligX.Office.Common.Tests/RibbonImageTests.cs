/*
 * Checks that every image name in a fixed lowercase list resolves to a Bitmap in any letter case,
 * and that unknown or null names throw. It then parses each ribbon's XML and requires a 2009/07
 * customUI root whose loadImage callback is GetImage. Every image attribute in every ribbon must
 * resolve and, once lowercased, must be in the fixed list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Linq;
using Valdafen.BoligX.Office.Common.Properties;
using Xunit;

namespace Valdafen.BoligX.Office.Common.Tests
{
    public class RibbonImageTests
    {
        /// <summary>
        /// The names are lowercase so the set built from them can be compared with the lowercased
        /// names collected from the ribbons; one entry is an .ico.
        /// </summary>
        public static readonly string[] ImageNames =
        {
            "indstillinger.png", "workflow.png", "arkivmappe.png", "arkivmappeplus.png", "kundeemne.png",
            "calender.png", "column.png", "danregnskab.png", "data_connection.png", "data_refresh.png",
            "document_plain_new.png", "form_blue.png", "fratil.png", "help2.png", "table_sql.png",
            "view.png", "unikbolig.ico"
        };

        [Fact]
        public void EveryServedNameGivesAnImageWhateverItsCase()
        {
            foreach (string name in ImageNames)
            {
                // Upper-casing, as in HELP2.PNG, shows that lookup ignores case, and even the .ico
                // must come back as a Bitmap.
                Assert.IsType<Bitmap>(OfficeHelper.GetImageResource(name.ToUpper()));
            }
        }

        [Fact]
        public void UnknownOrNullNamesThrow()
        {
            var unknown = Assert.Throws<InvalidOperationException>(() => OfficeHelper.GetImageResource("missing.png"));
            // The exception message must carry the requested name.
            Assert.Contains("missing.png", unknown.Message);
            Assert.Throws<ArgumentNullException>(() => OfficeHelper.GetImageResource(null));
        }

        [Fact]
        public void EveryRibbonIsCustomUiWhoseImagesAllResolve()
        {
            XNamespace customUi = "http://schemas.microsoft.com/office/2009/07/customui";
            var named = new HashSet<string>();

            foreach (string xml in new[] { ResourceHelper.OfficeRibbon, ResourceHelper.UsdExcelRibbon,
                                           Resources.ValdafenJounaliseringRibbon, Resources.ValdafenKundeEmneRibbon })
            {
                XElement root = XDocument.Parse(xml).Root;
                // Joining the namespace and local name gives the XName the root must have, so a
                // customUI root in any other namespace fails.
                Assert.Equal(customUi + "customUI", root.Name);
                // The string cast yields null for a missing attribute, which fails this check.
                Assert.Equal("GetImage", (string)root.Attribute("loadImage"));

                foreach (XAttribute image in root.Descendants().Attributes("image"))
                {
                    Assert.NotNull(OfficeHelper.GetImageResource(image.Value));
                    // The name is lowercased to match ImageNames, and the set drops names repeated
                    // across ribbons.
                    named.Add(image.Value.ToLower());
                }
            }

            // Requires every name used by any ribbon to be in ImageNames; the list may also hold
            // names that no ribbon uses.
            Assert.Subset(named, new HashSet<string>(ImageNames));
        }
    }
}
