/*
 * Shows message windows keyed by their message text and title. Repeating the same message and
 * title brings the open window forward instead of stacking a copy, while ShowDialog replaces it
 * with a modal one. Each new window takes its owner from the options.
 */
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.ViewModel;
using System;

namespace Dordalor.Client.UI.WPF.Windows
{
    public sealed class MessageWindowsManager : WindowsManager<MessageWindowsManager.MessageWindowKey>
    {
        readonly UILocator uiLocator;

        public MessageWindowsManager(UILocator uiLocator, int dispatcherThreadId)
            : base(dispatcherThreadId)
        {
            this.uiLocator = uiLocator;
        }

        public void Show(MessageWindowOptions options)
        {
            Show(new MessageWindowKey(options.UserFriendlyMessage, options.Title),
                () => new MessageWindow(new MessageViewModel(uiLocator.Launcher, options)) { Owner = options.Owner });
        }

        public void ShowDialog(MessageWindowOptions options)
        {
            ShowDialog(new MessageWindowKey(options.UserFriendlyMessage, options.Title),
                () => new MessageWindow(new MessageViewModel(uiLocator.Launcher, options)) { Owner = options.Owner });
        }

        /// <summary>
        /// Value key compared by ordinal string equality of Message and Title; two keys with the
        /// same message and null titles are equal.
        /// </summary>
        public sealed class MessageWindowKey : IEquatable<MessageWindowKey>
        {
            public string Message { get; }
            public string Title { get; }

            public MessageWindowKey(string message, string title)
            {
                Message = message;
                Title = title;
            }

            public override bool Equals(object obj)
            {
                return obj is MessageWindowKey sameType && Equals(sameType);
            }

            public bool Equals(MessageWindowKey other)
            {
                if (other == null) { return false; }
                if (ReferenceEquals(this, other)) { return true; }
                return string.Equals(Message, other.Message) && string.Equals(Title, other.Title);
            }

            public override int GetHashCode()
            {
                // Multiplication binds before XOR, so the result is (Message hash × 397) XOR Title
                // hash, with a null Title adding 0; Message is hashed directly, so keys need a
                // non-null message.
                return Message.GetHashCode() * 397 ^ (Title != null ? Title.GetHashCode() : 0);
            }
        }
    }
}
