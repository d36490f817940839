/*
 * Holds Guid values for Windows known folders, each parsed from the member of GuidStrings that has
 * the same name.
 */
using System;

namespace Dordalor.Client
{
    /// <summary>
    /// All fields are built during type initialization, the first time any member is touched. A
    /// string that Guid cannot parse throws FormatException there. That error surfaces as
    /// TypeInitializationException and leaves the whole class unusable.
    /// </summary>
    public static class WinVistaOrHigherKnownFolder
    {
        /// <summary>
        /// static readonly prevents reassignment, and because Guid is a value type, every read
        /// gives the caller its own copy.
        /// </summary>
        public static readonly Guid AddNewPrograms = new Guid(GuidStrings.AddNewPrograms);
        public static readonly Guid AdminTools = new Guid(GuidStrings.AdminTools);
        public static readonly Guid AppUpdates = new Guid(GuidStrings.AppUpdates);
        public static readonly Guid CDBurning = new Guid(GuidStrings.CDBurning);
        public static readonly Guid ChangeRemovePrograms = new Guid(GuidStrings.ChangeRemovePrograms);
        public static readonly Guid CommonAdminTools = new Guid(GuidStrings.CommonAdminTools);
        public static readonly Guid CommonOEMLinks = new Guid(GuidStrings.CommonOEMLinks);
        public static readonly Guid CommonPrograms = new Guid(GuidStrings.CommonPrograms);
        public static readonly Guid CommonStartMenu = new Guid(GuidStrings.CommonStartMenu);
        public static readonly Guid CommonStartup = new Guid(GuidStrings.CommonStartup);
        public static readonly Guid CommonTemplates = new Guid(GuidStrings.CommonTemplates);
        public static readonly Guid ComputerFolder = new Guid(GuidStrings.ComputerFolder);
        public static readonly Guid ConflictFolder = new Guid(GuidStrings.ConflictFolder);
        public static readonly Guid ConnectionsFolder = new Guid(GuidStrings.ConnectionsFolder);
        public static readonly Guid Contacts = new Guid(GuidStrings.Contacts);
        public static readonly Guid ControlPanelFolder = new Guid(GuidStrings.ControlPanelFolder);
        public static readonly Guid Cookies = new Guid(GuidStrings.Cookies);
        public static readonly Guid Desktop = new Guid(GuidStrings.Desktop);
        public static readonly Guid Documents = new Guid(GuidStrings.Documents);
        public static readonly Guid Downloads = new Guid(GuidStrings.Downloads);
        public static readonly Guid Favorites = new Guid(GuidStrings.Favorites);
        public static readonly Guid Fonts = new Guid(GuidStrings.Fonts);
        public static readonly Guid Games = new Guid(GuidStrings.Games);
        public static readonly Guid GameTasks = new Guid(GuidStrings.GameTasks);
        public static readonly Guid History = new Guid(GuidStrings.History);
        public static readonly Guid InternetCache = new Guid(GuidStrings.InternetCache);
        public static readonly Guid InternetFolder = new Guid(GuidStrings.InternetFolder);
        public static readonly Guid Links = new Guid(GuidStrings.Links);
        public static readonly Guid LocalAppData = new Guid(GuidStrings.LocalAppData);
        public static readonly Guid LocalAppDataLow = new Guid(GuidStrings.LocalAppDataLow);
        public static readonly Guid LocalizedResourcesDir = new Guid(GuidStrings.LocalizedResourcesDir);
        public static readonly Guid Music = new Guid(GuidStrings.Music);
        public static readonly Guid NetHood = new Guid(GuidStrings.NetHood);
        public static readonly Guid NetworkFolder = new Guid(GuidStrings.NetworkFolder);
        public static readonly Guid OriginalImages = new Guid(GuidStrings.OriginalImages);
        public static readonly Guid PhotoAlbums = new Guid(GuidStrings.PhotoAlbums);
        public static readonly Guid Pictures = new Guid(GuidStrings.Pictures);
        public static readonly Guid Playlists = new Guid(GuidStrings.Playlists);
        public static readonly Guid PrintersFolder = new Guid(GuidStrings.PrintersFolder);
        public static readonly Guid PrintHood = new Guid(GuidStrings.PrintHood);
        public static readonly Guid Profile = new Guid(GuidStrings.Profile);
        public static readonly Guid ProgramData = new Guid(GuidStrings.ProgramData);
        /// <summary>
        /// The program-files fields keep separate plain, X64 and X86 variants, each parsed from its
        /// own string, so callers must choose the variant explicitly.
        /// </summary>
        public static readonly Guid ProgramFiles = new Guid(GuidStrings.ProgramFiles);
        public static readonly Guid ProgramFilesX64 = new Guid(GuidStrings.ProgramFilesX64);
        public static readonly Guid ProgramFilesX86 = new Guid(GuidStrings.ProgramFilesX86);
        public static readonly Guid ProgramFilesCommon = new Guid(GuidStrings.ProgramFilesCommon);
        public static readonly Guid ProgramFilesCommonX64 = new Guid(GuidStrings.ProgramFilesCommonX64);
        public static readonly Guid ProgramFilesCommonX86 = new Guid(GuidStrings.ProgramFilesCommonX86);
        public static readonly Guid Programs = new Guid(GuidStrings.Programs);
        public static readonly Guid Public = new Guid(GuidStrings.Public);
        public static readonly Guid PublicDesktop = new Guid(GuidStrings.PublicDesktop);
        public static readonly Guid PublicDocuments = new Guid(GuidStrings.PublicDocuments);
        public static readonly Guid PublicDownloads = new Guid(GuidStrings.PublicDownloads);
        public static readonly Guid PublicGameTasks = new Guid(GuidStrings.PublicGameTasks);
        public static readonly Guid PublicMusic = new Guid(GuidStrings.PublicMusic);
        public static readonly Guid PublicPictures = new Guid(GuidStrings.PublicPictures);
        public static readonly Guid PublicVideos = new Guid(GuidStrings.PublicVideos);
        public static readonly Guid QuickLaunch = new Guid(GuidStrings.QuickLaunch);
        public static readonly Guid Recent = new Guid(GuidStrings.Recent);
        public static readonly Guid RecycleBinFolder = new Guid(GuidStrings.RecycleBinFolder);
        public static readonly Guid ResourceDir = new Guid(GuidStrings.ResourceDir);
        public static readonly Guid RoamingAppData = new Guid(GuidStrings.RoamingAppData);
        public static readonly Guid SampleMusic = new Guid(GuidStrings.SampleMusic);
        public static readonly Guid SamplePictures = new Guid(GuidStrings.SamplePictures);
        public static readonly Guid SamplePlaylists = new Guid(GuidStrings.SamplePlaylists);
        public static readonly Guid SampleVideos = new Guid(GuidStrings.SampleVideos);
        public static readonly Guid SavedGames = new Guid(GuidStrings.SavedGames);
        public static readonly Guid SavedSearches = new Guid(GuidStrings.SavedSearches);
        /// <summary>
        /// These names keep the upper-case underscore form of their GuidStrings counterparts, so
        /// lookups by name must match exactly.
        /// </summary>
        public static readonly Guid SEARCH_CSC = new Guid(GuidStrings.SEARCH_CSC);
        public static readonly Guid SEARCH_MAPI = new Guid(GuidStrings.SEARCH_MAPI);
        public static readonly Guid SearchHome = new Guid(GuidStrings.SearchHome);
        public static readonly Guid SendTo = new Guid(GuidStrings.SendTo);
        public static readonly Guid SidebarDefaultParts = new Guid(GuidStrings.SidebarDefaultParts);
        public static readonly Guid SidebarParts = new Guid(GuidStrings.SidebarParts);
        public static readonly Guid StartMenu = new Guid(GuidStrings.StartMenu);
        public static readonly Guid Startup = new Guid(GuidStrings.Startup);
        public static readonly Guid SyncManagerFolder = new Guid(GuidStrings.SyncManagerFolder);
        public static readonly Guid SyncResultsFolder = new Guid(GuidStrings.SyncResultsFolder);
        public static readonly Guid SyncSetupFolder = new Guid(GuidStrings.SyncSetupFolder);
        /// <summary>
        /// Inside this class, the simple name System resolves to this field rather than to the
        /// namespace, so code added here that needs the namespace must write global::System.
        /// </summary>
        public static readonly Guid System = new Guid(GuidStrings.System);
        public static readonly Guid SystemX86 = new Guid(GuidStrings.SystemX86);
        public static readonly Guid Templates = new Guid(GuidStrings.Templates);
        public static readonly Guid TreeProperties = new Guid(GuidStrings.TreeProperties);
        public static readonly Guid UserProfiles = new Guid(GuidStrings.UserProfiles);
        public static readonly Guid UsersFiles = new Guid(GuidStrings.UsersFiles);
        public static readonly Guid Videos = new Guid(GuidStrings.Videos);
        public static readonly Guid Windows = new Guid(GuidStrings.Windows);
    }
}
