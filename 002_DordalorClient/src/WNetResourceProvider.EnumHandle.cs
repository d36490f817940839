using System;

namespace Dordalor.Client
{
    public static partial class WNetResourceProvider
    {
        partial struct EnumHandle
        {
            /// <summary>
            /// Closes the enumeration; a handle that WNetOpenEnum never set is left alone.
            /// </summary>
            public void Dispose()
            {
                if (@enum != IntPtr.Zero)
                {
                    WNetCloseEnum(@enum);
                    @enum = IntPtr.Zero;
                }
            }
        }
    }
}
