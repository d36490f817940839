using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class StorageEndpointAuthVMMock : StorageEndpointAuthVM
    {
        string companyName;

        public  StorageEndpointAuthVMMock() : base(null, null, null)
        {
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                throw new NotSupportedException();
            }
        }


        /// <summary>
        /// Hides the base property, which would read from the null sync point, with a settable
        /// backing field.
        /// </summary>
        public new string CompanyName
        {
            get
            {
                return companyName;
            }
            set
            {
                companyName = value;
                RaisePropertyChanged(() => CompanyName);
            }
        }

        public new PasswordRequirementsModel PasswordRequirements
        {
            get
            {
                // Builds and validates a fresh model on every get, using fixed complexity
                // arguments and a sample password, so the designer can render the requirements
                // list.
                var passwordRequirements = new PasswordRequirementsModel(Dordalor.Client.Rest.ShareLinkPasswordComplexity.FourSetsOfCharacters, 7);
                passwordRequirements.PasswordDelegate = () => "1234567Q";
                passwordRequirements.Validate();
                return passwordRequirements;
            }
        }
    }
}
