namespace Dordalor.Client
{
    /// <summary>
    /// Names shared across the client: the class ids of the Windows shell's special folders
    /// (their DefaultIcon keys sit under Software\Classes\CLSID\&lt;id&gt;), the Quick Access folder
    /// the icon setter notifies, and the texts of its log lines ({0} is the folder).
    /// </summary>
    public static class GlobalStrings
    {
        public const string CLSID_Favorites = "{323CA680-C24D-4099-B94D-446DD2D7249E}";
        public const string CLSID_Links = "{BFB9D5E0-C6A9-404C-B2B2-AE6DB6AF4968}";
        public const string CLSID_Desktop = "{B4BFCC3A-DB2C-424C-B029-7FE99A87C641}";
        public const string CLSID_MyDocuments = "{450D8FBA-AD25-11D0-98A8-0800361B1103}";
        public const string CLSID_Documents = "{D3162B92-9365-467A-956B-92703ACA08AF}";
        public const string CLSID_MyMusic = "{1CF1260C-4DD0-4EBB-811F-33C572699FDE}";
        public const string CLSID_Music = "{3DFDF296-DBEC-4FB4-81D1-6A3438BCF4DE}";
        public const string CLSID_MyPictures = "{3ADD1653-EB32-4CB0-BBD7-DFA0ABB5ACCA}";
        public const string CLSID_Pictures = "{24AD3AD4-A569-4530-98E1-AB02F9417AA8}";
        public const string CLSID_MyVideos = "{A0953C92-50DC-43BF-BE83-3742FED03C9C}";
        public const string CLSID_Videos = "{F86FA3AB-70D2-4FC7-9C99-FCBF05467F3A}";

        public const string SpecialLocalFolderIcon_UpdateQuickAccessFolderOverlay_ = "shell:::{679f85cb-0220-4080-b29b-5540cc05aab6}";
        public const string Setting_registry_key_for_special_folder = "Setting registry key for special folder {0}";
        public const string Deleting_registry_key_for_special_folder = "Deleting registry key for special folder {0}";
    }
}
