/*
 * Supplies one shared, immutable event-args instance per supported Office app type instead of
 * allocating one per event. The private constructor leaves GetByOfficeAppType as the only way to
 * obtain an instance.
 */
using System;

namespace Dordalor.Client.InUseNotifications {

    internal sealed class OfficeFileStateChangedEventArgs : EventArgs {

        private readonly OfficeAppType appType;

        private OfficeFileStateChangedEventArgs(OfficeAppType appType) {
            this.appType = appType;
        }

        public OfficeAppType AppType {
            get { return appType; }
        }

        /// <summary>
        /// Excel, Word and PowerPoint map to their cached instance, and any other value throws
        /// NotSupportedException. Repeated calls with the same type return the same object.
        /// </summary>
        public static OfficeFileStateChangedEventArgs GetByOfficeAppType(OfficeAppType appType) {
            switch (appType) {
                case OfficeAppType.MicrosoftExcel: {
                    return EXCEL_EVENT_ARGS;
                }
                case OfficeAppType.MicrosoftWord: {
                    return WORD_EVENT_ARGS;
                }
                case OfficeAppType.MicrosoftPowerPoint: {
                    return POWERPOINT_EVENT_ARGS;
                }
                default: {
                    throw new NotSupportedException(string.Format("Office App type '{0}' is not supported", appType));
                }
            }
        }

        #region Event Args Instances
        /// <summary>
        /// Static readonly fields are set by the type initializer before GetByOfficeAppType can
        /// run, so it never returns null.
        /// </summary>
        private static readonly OfficeFileStateChangedEventArgs EXCEL_EVENT_ARGS = new OfficeFileStateChangedEventArgs(OfficeAppType.MicrosoftExcel);
        private static readonly OfficeFileStateChangedEventArgs WORD_EVENT_ARGS = new OfficeFileStateChangedEventArgs(OfficeAppType.MicrosoftWord);
        private static readonly OfficeFileStateChangedEventArgs POWERPOINT_EVENT_ARGS = new OfficeFileStateChangedEventArgs(OfficeAppType.MicrosoftPowerPoint);
        #endregion

    }

}
