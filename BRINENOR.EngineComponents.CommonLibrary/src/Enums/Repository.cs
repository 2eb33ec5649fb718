using System.Xml.Serialization;

namespace BRINENOR.EngineComponents.CommonLibrary.Enums
{
    /// <summary>
    /// Windows kown folders repositories
    /// </summary>
    public enum Repository
    {
        /// <summary>
        /// These folders are unique to each user of the computer.
        /// </summary>
        CurrentUser,
        /// <summary>
        /// This folder is associated with the current domain account. This folder will not roam. This
        /// is an application folder (you stick stuff in here that are associated with this program).
        /// </summary>
        LocalAppData,
        /// <summary>
        /// A command is available that will authenticate your windows domain account and saves your
        /// "Application Data" folder in your network home directory. This roaming folder allows the
        /// profile to load the data from any computer in the network.
        /// </summary>
        RoamingAppData,
        /// <summary>
        /// These folders are common to all the users defined in a computer.
        /// </summary>
        LocalMachine,
        /// <summary>
        /// This is an application folder (you stick stuff in here that are associated with this program).
        /// </summary>
        ProgramData,
        /// <summary>
        /// Custom repository
        /// </summary>
        Custom,
        /// <summary>
        /// No repository selected
        /// </summary>
        None,
        PriorityFolder,
        /// <summary>
        /// The predefined repositories, named after the place their folders come from.
        /// </summary>
        PredefinedCurrentUser = CurrentUser,
        PredefinedLocalUser = LocalAppData,
        PredefinedLocalMachine = LocalMachine,
        PredefinedOptional = PriorityFolder,
        PredefinedAllUsers,
        /// <summary>
        /// A repository the user added: a custom one.
        /// </summary>
        UserDefined = Custom,
        Unknown = PredefinedAllUsers + 1,
        Local,
        Empty
    }    
} 
