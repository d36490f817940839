using Dordalor.Client.UI.WPF.Resources;
using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// Text shown in the About window.
    /// </summary>
    public class AboutViewModel : IAboutViewModel
    {
        private readonly UILocator uiLocator;

        public AboutViewModel(UILocator uiLocator)
        {
            this.uiLocator = uiLocator;
        }

        public string VersionText => string.Format(Messages.About_Version, uiLocator.UIApplication.Version);

        public string Licence => Properties.Resources.Credits;

        public string CopyrightText => string.Format(Messages.About_Copyright, DateTime.Now.Year);

        public void NavigateToUrl(string url)
        {
            uiLocator.Launcher.LaunchUrl(url);
        }
    }
}
