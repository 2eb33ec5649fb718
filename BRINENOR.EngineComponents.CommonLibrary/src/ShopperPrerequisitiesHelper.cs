/*
 * Reports internet access by trying to open a stream to a fixed public web address, and any
 * exception at all gives false.
 */
using System.Net;

namespace BRINENOR.EngineComponents.CommonLibrary
{
    public class ShopperPrerequisitiesHelper
    {
        public static bool InternetAccessEnabled()
        {
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead("http://www.google.com"))
                    return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
