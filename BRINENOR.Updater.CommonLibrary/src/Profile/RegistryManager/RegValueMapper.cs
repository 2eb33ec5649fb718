/*
 * Maps a registry value to its resolved form by passing it through a newly built chain of three
 * string mappers.
 */
using BRINENOR.Updater.CommonLibrary.RegistryManager.RegMapper;

namespace BRINENOR.Updater.CommonLibrary.Profile.RegistryManager
{
    public class RegValueMapper
    {
        public static object MapSpecialValue(RegistryValue regValue)
        {
            // The order in this initializer is the order of application, and each mapper receives
            // the previous one's output.
            RegValueParsers parsers = new RegValueParsers()
                {
                    new RegValroTorContentValueMapper(),
                    new RegDoubleBackSlashValueMapper(),
                    new RegProgramDataValueMapper()
                };

            return parsers.ParseValue(regValue);
        }
    }
}
