/*
 * Contract for acting on XML command elements, with hooks before and after launch.
 */
using System.Xml.Linq;

namespace CommonLib.Interfaces
{
    public interface ICaseHandling
    {
        void PreLaunch(XElement elem, string use);
        void HandleCase(XElement cmd, string infotag, ref string prev, string next);
        void PostLaunch();
    }
}
