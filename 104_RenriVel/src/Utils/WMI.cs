/*
 * Reads BIOS and product identity values through WMI and joins them into one hardware identifier
 * string.
 */
using System;

namespace RenriVel.Utils
{
    public static class WMI
    {
        /// <summary>
        /// Returns the property of the first instance whose value can be read and turned into text.
        /// A failing instance, such as one with a null value, moves on to the next, and any other
        /// failure or an empty instance set gives an empty string.
        /// </summary>
        internal static string RetrieveProperty(string wmiClass, string wmiProperty)
        {
            string result = "";
            try
            {
                System.Management.ManagementClass managementClass = new System.Management.ManagementClass(wmiClass);
                System.Management.ManagementObjectCollection managementCollection = managementClass.GetInstances();
                foreach (System.Management.ManagementObject managementObject in managementCollection)
                {
                    try
                    {
                        result = managementObject[wmiProperty].ToString();
                        break;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        public static string GetHwGuid()
        {
            // Underscores inside values become spaces so that the "__" and "_" joins stay the only
            // underscores; an empty lookup still leaves its separators, so the result always holds
            // at least four underscores.
            return RetrieveProperty("Win32_BIOS", "Manufacturer") .Replace('_', ' ')  + "__" +
                RetrieveProperty("Win32_BIOS", "SerialNumber") .Replace('_', ' ') + "_" +
                RetrieveProperty("Win32_ComputerSystemProduct", "IdentifyingNumber").Replace('_', ' ') + "_" +
                RetrieveProperty("Win32_ComputerSystemProduct", "UUID") .Replace('_', ' ');
        }
    }
}
