using System;

namespace Dordalor.Client.Cache
{
    /// <summary>
    /// From MSDN
    /// </summary>
    /// <remarks>
    /// // Summary:
    ///     Describes DOS attributes of a file system object. This enumeration has a System.FlagsAttribute
    ///     attribute that allows a bitwise combination of its member values.
    /// </remarks>
    [Flags]
    public enum ItemFileAttributes : ulong
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// The file is read only
        /// </summary>
        ReadOnly = 1,

        /// <summary>
        /// The file is hidden
        /// </summary>
        Hidden = 2,

        /// <summary>
        /// The file is a system file
        /// </summary>
        System = 4,

        /// <summary>
        /// A file that is being used for temporary storage.
        /// </summary>
        Temporary = 0x100,

        /// <summary>
        /// Common Attribute 03
        /// </summary>
        Common03 = 8,

        /// <summary>
        /// Windows Attribute 04 (prev: FILE_ATTRIBUTE_DIRECTORY)
        /// A file that is a directory
        /// </summary>
        Windows04 = 16,

        /// <summary>
        /// Windows Attribute 05 (prev: FILE_ATTRIBUTE_ARCHIVE)
        /// A file that needs to be backed up
        /// </summary>
        Windows05 = 32,

        /// <summary>
        /// Windows Attribute 06 (prev: FILE_ATTRIBUTE_DEVICE)
        /// </summary>
        Windows06 = 64,

        /// <summary>
        /// This file　has no other attributes set.　This attribute is valid only if used alone.
        /// </summary>
        Normal = 0x80,

        /// <summary>
        /// Windows Attribute 09 (prev: FILE_ATTRIBUTE_SPARSE_FILE)
        /// </summary>
        Windows09 = 0x200,

        /// <summary>
        /// A NTFS reparse point
        /// </summary>
        Windows10 = 0x400,

        /// <summary>
        /// Windows Attribute 11 (prev: FILE_ATTRIBUTE_COMPRESSED)
        /// </summary>
        Windows11 = 0x800,

        /// <summary>
        /// Windows Attribute 12 (prev: FILE_ATTRIBUTE_OFFLINE)
        /// </summary>
        Windows12 = 0x1000,

        /// <summary>
        /// Windows Attribute 13 (prev: FILE_ATTRIBUTE_NOT_CONTENT_INDEXED)
        /// </summary>
        Windows13 = 0x2000,

        /// <summary>
        /// Windows Attribute 14 (prev: FILE_ATTRIBUTE_ENCRYPTED)
        /// </summary>
        Windows14 = 0x4000,

        /// <summary>
        /// Windows Attribute 15 (prev: FILE_ATTRIBUTE_INTEGRITY_STREAM)
        /// </summary>
        Windows15 = 0x8000,

        /// <summary>
        /// Common Attribute 16
        /// </summary>
        Common16 = 0x10000,

        /// <summary>
        /// Windows Attribute 17 (prev: FILE_ATTRIBUTE_NO_SCRUB_DATA)
        /// </summary>
        Windows17 = 0x20000,

        /// <summary>
        /// Common Attribute 18
        /// </summary>
        Common18 = 0x40000,

        /// <summary>
        /// Common Attribute 19
        /// </summary>
        Common19 = 0x80000,

        /// <summary>
        /// Common Attribute 20
        /// </summary>
        Common20 = 0x100000,

        /// <summary>
        /// Common Attribute 21
        /// </summary>
        Common21 = 0x200000,

        /// <summary>
        /// Common Attribute 22
        /// </summary>
        Common22 = 0x400000,

        /// <summary>
        /// Common Attribute 23
        /// </summary>
        Common23 = 0x800000,

        /// <summary>
        /// Common Attribute 24
        /// </summary>
        Common24 = 0x1000000,

        /// <summary>
        /// Common Attribute 25
        /// </summary>
        Common25 = 0x2000000,

        /// <summary>
        /// Common Attribute 26
        /// </summary>
        Common26 = 0x4000000,

        /// <summary>
        /// Common Attribute 27
        /// </summary>
        Common27 = 0x8000000,

        /// <summary>
        /// Common Attribute 28
        /// </summary>
        Common28 = 0x10000000,

        /// <summary>
        /// Common Attribute 29
        /// </summary>
        Common29 = 0x20000000,

        /// <summary>
        /// Common Attribute 30
        /// </summary>
        Common30 = 0x40000000,

        /// <summary>
        /// Common Attribute 31
        /// </summary>
        Common31 = 0x80000000,

        /// <summary>
        /// OS specific Attribute 32
        /// </summary>
        Platform32 = 0x100000000,

        /// <summary>
        /// OS specific Attribute 33
        /// </summary>
        Platform33 = 0x200000000,

        /// <summary>
        /// OS specific Attribute 34
        /// </summary>
        Platform34 = 0x400000000,

        /// <summary>
        /// OS specific Attribute 35
        /// </summary>
        Platform35 = 0x800000000,

        /// <summary>
        /// OS specific Attribute 36
        /// </summary>
        Platform36 = 0x1000000000,

        /// <summary>
        /// OS specific Attribute 37
        /// </summary>
        Platform37 = 0x2000000000,

        /// <summary>
        /// OS specific Attribute 38
        /// </summary>
        Platform38 = 0x4000000000,

        /// <summary>
        /// OS specific Attribute 39
        /// </summary>
        Platform39 = 0x8000000000,

        /// <summary>
        /// OS specific Attribute 40
        /// </summary>
        Platform40 = 0x10000000000,

        /// <summary>
        /// OS specific Attribute 41
        /// </summary>
        Platform41 = 0x20000000000,

        /// <summary>
        /// OS specific Attribute 42
        /// </summary>
        Platform42 = 0x40000000000,

        /// <summary>
        /// OS specific Attribute 43
        /// </summary>
        Platform43 = 0x80000000000,

        /// <summary>
        /// OS specific Attribute 44
        /// </summary>
        Platform44 = 0x100000000000,

        /// <summary>
        /// OS specific Attribute 45
        /// </summary>
        Platform45 = 0x200000000000,

        /// <summary>
        /// OS specific Attribute 46
        /// </summary>
        Platform46 = 0x400000000000,

        /// <summary>
        /// OS specific Attribute 47
        /// </summary>
        Platform47 = 0x800000000000,

        /// <summary>
        /// OS specific Attribute 48
        /// </summary>
        Platform48 = 0x1000000000000,

        /// <summary>
        /// OS specific Attribute 49
        /// </summary>
        Platform49 = 0x2000000000000,

        /// <summary>
        /// OS specific Attribute 50
        /// </summary>
        Platform50 = 0x4000000000000,

        /// <summary>
        /// OS specific Attribute 51
        /// </summary>
        Platform51 = 0x8000000000000,

        /// <summary>
        /// OS specific Attribute 52
        /// </summary>
        Platform52 = 0x10000000000000,

        /// <summary>
        /// OS specific Attribute 53
        /// </summary>
        Platform53 = 0x20000000000000,

        /// <summary>
        /// OS specific Attribute 54
        /// </summary>
        Platform54 = 0x40000000000000,

        /// <summary>
        /// OS specific Attribute 55
        /// </summary>
        Platform55 = 0x80000000000000,

        /// <summary>
        /// OS specific Attribute 56
        /// </summary>
        Platform56 = 0x100000000000000,

        /// <summary>
        /// OS specific Attribute 57
        /// </summary>
        Platform57 = 0x200000000000000,

        /// <summary>
        /// OS specific Attribute 58
        /// </summary>
        Platform58 = 0x400000000000000,

        /// <summary>
        /// OS specific Attribute 59
        /// </summary>
        Platform59 = 0x800000000000000,

        /// <summary>
        /// OS specific Attribute 60
        /// </summary>
        Platform60 = 0x1000000000000000,

        /// <summary>
        /// OS specific Attribute 61
        /// </summary>
        Platform61 = 0x2000000000000000,

        /// <summary>
        /// OS specific Attribute 62
        /// </summary>
        Platform62 = 0x4000000000000000,

        /// <summary>
        /// OS specific Attribute 63
        /// </summary>
        Platform63 = 0x8000000000000000,

        /// <summary>
        /// All
        /// </summary>
        All = ulong.MaxValue
    }
}
