/*
 * Builds the text that the Office add-ins show to users from resource formats: an add-in friendly
 * name, an error message with the exception text, and a product id title. It also exposes ribbon
 * definitions that are stored as resources.
 */
using System;

namespace Valdafen.BoligX.Office.Common
{
    public static class ResourceHelper
    {
        private const string CommonPrefix = "Valdafen ESDH ";

        public static string ConstructFriendlyName(string productName, bool includeEsdhInFrienlyName = true)
        {
            // With the flag set, "Outlook" becomes "Valdafen ESDH Outlook" before it is placed
            // into the Common_FriendlyName format.
            string fullName = (includeEsdhInFrienlyName ? CommonPrefix : string.Empty) + productName;
            return string.Format(Properties.Resources.Common_FriendlyName, fullName);
        }
        
        /// <summary>
        /// The message is the fixed heading, a blank line, then "Detaljer:" and exception.Message;
        /// inner exceptions and stack traces are left out.
        /// </summary>
        public static string ConstructErrorMessage(Exception exception)
        {
            return "En uventet fejl er opstået."
                + Environment.NewLine
                + Environment.NewLine
                + "Detaljer:" + Environment.NewLine + exception.Message;
        }

        public static string ConstructProductId<TAssembly>()
        {
            // The ProgId is placed into Common_ProductId, so a type without ProgIdAttribute makes
            // this throw.
            return string.Format(Properties.Resources.Common_ProductId, OfficeHelper.GetProductId<TAssembly>());
        }

        /// <summary>
        /// Returns the resource string unchanged, so changes to the ribbon belong in the resource
        /// file.
        /// </summary>
        public static string OfficeRibbon
        {
            get { return Properties.Resources.OfficeRibbon; }
        }

        public static string UsdExcelRibbon
        {
            get { return Properties.Resources.UsdExcelRibbon; }
        }
    }
}
