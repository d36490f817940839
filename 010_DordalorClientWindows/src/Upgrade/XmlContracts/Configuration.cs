/*
 * Data holders for the upgrade configuration XML, listing excluded file names and excluded
 * folders.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

#pragma warning disable 659,661
namespace Dordalor.Client.Windows.Upgrade.XmlContracts
{
	/// <summary>
	/// Empty namespace, so the Configuration type is serialized without any XML namespace.
	/// </summary>
	[XmlType(TypeName = "Configuration", Namespace = "")]
	public class Configuration
	{
		public List<string> ExcludedFiles;
		public List<ExcludedFolder> ExcludedFolders;
	}

	public class ExcludedFolder
	{
		public int VirtualFolderId;
		public string RelativePath;
	}
}
