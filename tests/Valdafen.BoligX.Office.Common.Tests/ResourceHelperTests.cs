/*
 * Declares the COM-visible test add-in and a type without a ProgId, which the other test classes
 * use, and pins ResourceHelper's string building to the format strings in Resources.
 */
using System;
using System.Runtime.InteropServices;
using Valdafen.BoligX.Office.Common.Properties;
using Xunit;

namespace Valdafen.BoligX.Office.Common.Tests
{
    /// <summary>
    /// The fixed Guid and ProgId give stable CLSID and Office add-in key paths for the registration
    /// test.
    /// </summary>
    [ComVisible(true)]
    [Guid("5B0E4C1A-2F7D-4E8B-9C3A-6D1F0A2B3C4D")]
    [ProgId("Valdafen.BoligX.Tests.SampleAddIn")]
    public class SampleAddIn
    {
    }

    /// <summary>
    /// With no ProgId attribute, this type drives the failure paths for product ids and
    /// registration.
    /// </summary>
    public class NoProgIdAddIn
    {
    }

    public class ResourceHelperTests
    {
        [Fact]
        public void ConstructFriendlyNameAddsTheEsdhPartOnlyWhenAsked()
        {
            // By default the formatted name is "Valdafen ESDH Word"; passing false formats just
            // "Word".
            Assert.Equal(string.Format(Resources.Common_FriendlyName, "Valdafen ESDH Word"), ResourceHelper.ConstructFriendlyName("Word"));
            Assert.Equal(string.Format(Resources.Common_FriendlyName, "Word"), ResourceHelper.ConstructFriendlyName("Word", false));
        }

        [Fact]
        public void ConstructErrorMessageReadsAsTheDetailedMessage()
        {
            Assert.Equal(string.Format(Resources.Common_ErrorMessage_Detailed, "boom", Environment.NewLine),
                         ResourceHelper.ConstructErrorMessage(new Exception("boom")));
        }

        [Fact]
        public void ConstructProductIdFormatsTheProgIdAndNeedsOne()
        {
            Assert.Equal(string.Format(Resources.Common_ProductId, "Valdafen.BoligX.Tests.SampleAddIn"), ResourceHelper.ConstructProductId<SampleAddIn>());
            // A missing ProgId surfaces as a NullReferenceException rather than a dedicated
            // exception.
            Assert.Throws<NullReferenceException>(() => ResourceHelper.ConstructProductId<NoProgIdAddIn>());
        }
    }
}
