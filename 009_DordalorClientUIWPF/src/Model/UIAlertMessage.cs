/*
 * Alert built from a caller-supplied title, message and priority, which overrides those three
 * properties to return the stored values instead of the base ones.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client.UI.WPF.Model
{
    public class UIAlertMessage : AlertMessage
    {
        private readonly string title;
        private readonly string message;
        private readonly AlertPriority priority;

        /// <summary>
        /// The base always gets the LogIn alert type and an empty argument array, whatever the
        /// title or message; priority and sync path are optional.
        /// </summary>
        public UIAlertMessage(string title, string message, AlertPriority priority = default(AlertPriority), SyncPath syncPath = null) : base(AlertType.LogIn, syncPath, new string[0])
        {
            this.title = title;
            this.message = message;
            this.priority = priority;
        }

        public override string Title
        {
            get
            {
                return this.title;
            }
        }

        public override string Message
        {
            get
            {
                return this.message;
            }
        }

        public override AlertPriority Priority
        {
            get
            {
                return this.priority;
            }
        }
    }
}
