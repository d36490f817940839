/*
 * The ways an exclusion selects paths: pattern, file, name, type, or folder.
 */
namespace Dordalor.Client.Exclude
{
    public enum ExclusionType
    {
        Regex,
        IndividualFile,
        FilesWithSameName,
        FilesOfSameType,
        IndividualFolder
    }
}
