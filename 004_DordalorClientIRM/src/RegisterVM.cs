/*
 * Registers this computer with the service. MapMachine builds a Machine from the base machine name
 * and the UI platform's system name and version, and posts it asynchronously with the session
 * token and domain. Completion is routed through the UI fiber to EndPostMachines. On success it
 * reads the new machine token's details in the IRM domain, saves them to irmSettings and navigates
 * to Summary. On failure it sets the error state. In silent mode, entered once credentials are
 * verified, it may instead retry under a new name or move to machine configuration.
 */
using System;
using System.Net;
using Retlang.Channels;
using Retlang.Processes;
using Dordalor.Client.UI.WPF;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.Rest;

using System.Linq;
using Dordalor.Client.RestExtensions;

namespace Dordalor.Client.IRM
{
    public class RegisterVM : Dordalor.Client.UI.WPF.ViewModel.RegisterVM, IRegisterVM, ICredentialsVM, IDisposable
    {
        private readonly Func<string, string, string, Token[]> getTokensFunc;
        private ISettings irmSettings;
        private IDomainInfo irmDomainInfo;

        private string baseComputerName;
        /// <summary>
        /// Set by HandleObtainedCredentials. While true, a failed post is retried or sent to
        /// machine configuration instead of just staying on screen.
        /// </summary>
        private bool bSilent = false;
        /// <summary>
        /// Suffix counter for retried names. It is post-incremented and keeps counting across
        /// retries, so the first renamed attempt ends in "-0".
        /// </summary>
        private int iAttempt = 0;

        // called after credential verification success
        protected override void HandleObtainedCredentials()
        {
            bSilent = true;
            MapMachine();
        }

        #region Computer Name Configuration Support

        public bool EnableComputerName
        {
            get { return true; }
        }

        #endregion

        public void MapMachine()
        {
            var m = new Machine
            {
                Name = base.MachineName,
                SystemName = this.uiLocator.UIPlatform.SystemName,
                SystemVersion = this.uiLocator.UIPlatform.SystemVersion
            };

            log.InfoFormat("Mapping machine: {0}", m.Name);
            this.Error = false;
            this.ErrorMessage = string.Empty;
            this.ActionIsInProgress = true;
            this.postMachinesFunc.BeginInvoke(new[] { m }, this.token.Id, this.domainInfo.DomainName,
                this.uiLocator.Fiber.Handle(EndPostMachines), null);
        }

        private void EndPostMachines(IAsyncResult ar)
        {
            try
            {
                // Only the first returned machine is used. It is verified before any settings are
                // written, so a failed check leaves irmSettings untouched.
                var machine = postMachinesFunc.EndInvoke(ar)[0];
                machine.Verify();

                // load the new token info from machine:
                var irmToken = getTokensFunc(machine.Token, irmDomainInfo.DomainName, null)[0];

                // save it for later use
                irmSettings.Email = irmToken.User.EmailAddress;
                irmSettings.MachineId = machine.Id;
                irmSettings.MachineToken = machine.Token;
                irmSettings.Computer = irmToken.Machine.Name;

                this.ActionCompleted = true;
                this.Error = false;
                this.ErrorMessage = string.Empty;
                RaiseNavigateTo(RegistrationStep.Summary);
            }
            catch (Exception ex)
            {
                bool conflict = false;
                string message = "Exception when mapping machine";
                // A conflict is recognized only from an HTTP 409 response. Other exceptions, and
                // web errors without an HTTP response, count as plain failures.
                if (ex is WebException)
                {
                    var wex = (ex as WebException);
                    var httpr = (wex.Response as HttpWebResponse);
                    conflict = (httpr != null && httpr.StatusCode == HttpStatusCode.Conflict);
                    
                    log.Warn(message, ex);
                }
                else
                {
                    log.Error(message, ex);
                }

                this.ActionCompleted = false;
                this.Error = true;
                this.ErrorMessage = GetErrorMessage(ex);
                this.ActionIsInProgress = false;

                if (this.bSilent == true)
                {
                    if(conflict == true)
                    {
                        // Example: with baseComputerName "PC", the first conflict retries as
                        // "PC-0" and the next as "PC-1".
                        base.MachineName = baseComputerName + "-" + iAttempt++;
                        MapMachine();
                    } else
                    {
                        this.Error = false;
                        this.ErrorMessage = null;

                        // Leaving silent mode and restoring the base name lets the user pick a
                        // name on the configuration page, where later failures stay shown.
                        bSilent = false;
                        base.MachineName = baseComputerName;
                        base.RaiseNavigateTo(RegistrationStep.MachineConfiguration);
                    }
                }

            }
            finally
            {
                this.ActionIsInProgress = false;
            }

        }


        /// <summary>
        /// Mapping is allowed only with a valid name and a session token, and while no post is
        /// running.
        /// </summary>
        public bool CanMapMachine
        {
            get
            {
                return this.ValidateMacineName()
                    && this.token != null
                    && !this.ActionIsInProgress;
            }
        }

        public void Dispose()
        {
        }
    }
}
