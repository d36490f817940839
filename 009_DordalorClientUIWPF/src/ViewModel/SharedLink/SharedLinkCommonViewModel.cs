/*
 * Bindable state for a shared link: URL, file path with derived file name, password and its
 * validity, and the email message. Setting FilePath also sets FileName, which has no setter of its
 * own. EmailMessage is a plain auto-property and does not go through SetValue.
 */
using System.IO;

namespace Dordalor.Client.UI.WPF.ViewModel.SharedLink
{
    using Dordalor.Client.UI.WPF.Framework;

    public class SharedLinkCommonViewModel : BindableObject
    {
        private string url;
        private string filePath;
        private string fileName;
        private string password;
        private bool isPasswordValid;

        public string URL
        {
            get { return this.url; }
            set
            {
                SetValue(ref url, value, "URL");
            }
        }

        public string FilePath
        {
            get { return this.filePath; }
            set
            {
                SetValue(ref filePath, value, "FilePath");
                // The name is taken from the path just stored, for example "C:\docs\a.txt" gives
                // "a.txt", and it is passed to SetValue under its own property name.
                SetValue(ref fileName, Path.GetFileName(filePath), "FileName");
            }
        }

        public string FileName
        {
            get { return this.fileName; }
        }

        public string Password
        {
            get { return this.password; }
            set
            {
                SetValue(ref password, value, "Password");
            }
        }

        public bool IsPasswordValid
        {
            get { return this.isPasswordValid; }
            set
            {
                SetValue(ref isPasswordValid, value, "IsPasswordValid");
            }
        }

        public string EmailMessage { get; set; }
    }
}
