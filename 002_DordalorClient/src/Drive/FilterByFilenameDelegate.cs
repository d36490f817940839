namespace Dordalor.Client.Drive
{
    /// <summary>
    /// Says whether a directory listing includes the entry of this name.
    /// </summary>
    public delegate bool FilterByFilenameDelegate(string filename);
}
