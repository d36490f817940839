/*
 * Event arguments naming a changed system-settings policy type and area, with value equality over
 * both fields.
 */
namespace Dordalor.Client.Events
{
    using System;

    public sealed class SystemSettingsChangedEventArgs : EventArgs
    {
        public SystemSettingsChangedEventArgs(SystemSettingsPolicyType policyType, string area)
        {
            this.PolicyType = policyType;
            this.Area = area;
        }

        public SystemSettingsPolicyType PolicyType { get; }

        public string Area { get; }

        public override bool Equals(object obj)
        {
            var objAsEvent = obj as SystemSettingsChangedEventArgs;

            // string.Equals is ordinal and case-sensitive and treats two null areas as equal,
            // which keeps it consistent with the tuple hash below.
            return objAsEvent != null && this.PolicyType == objAsEvent.PolicyType && string.Equals(this.Area, objAsEvent.Area);
        }

        public override int GetHashCode()
        {
            return (this.PolicyType, this.Area).GetHashCode();
        }
    }
}
