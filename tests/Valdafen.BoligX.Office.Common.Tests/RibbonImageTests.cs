using System;
using System.Drawing;
using Xunit;

namespace Valdafen.BoligX.Office.Common.Tests
{
    public class RibbonImageTests
    {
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
                Assert.IsType<Bitmap>(OfficeHelper.GetImageResource(name.ToUpper()));
            }
        }

        [Fact]
        public void UnknownOrNullNamesThrow()
        {
            var unknown = Assert.Throws<InvalidOperationException>(() => OfficeHelper.GetImageResource("missing.png"));
            Assert.Contains("missing.png", unknown.Message);
            Assert.Throws<ArgumentNullException>(() => OfficeHelper.GetImageResource(null));
        }
    }
}
