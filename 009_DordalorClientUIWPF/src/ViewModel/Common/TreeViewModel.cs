/*
 * Abstract base for the nodes of a bindable file and folder tree, holding only the display name
 * fixed at construction.
 */
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel.Common
{
    public abstract class TreeViewModel : BindableObject
    {
        protected TreeViewModel(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Name of file/folder
        /// </summary>
        public string Name { get; private set; }
    }
}
