/*
 * Names the host Office versions, from unavailable or incompatible through Office 2013.
 */
namespace BRINENOR.EngineComponents.Configurations.Enums
{
    /// <summary>The version of the host Office program.</summary>
    public enum OfficeVersion
    {
        NotAvailable = 0,
        NotCompatible,
        OfficeXP,
        Office_2003,
        Office2007,
        Office2010,
        /// <summary>
        /// Shares Office2010's value, so a check for either name matches both.
        /// </summary>
        PP2010 = Office2010,
        Office2010_32Bit,
        Office2011,
        Office2013
    }
}
