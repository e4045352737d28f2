// Stand-in for U3DXT's U3DXTErrorEventArgs, the arguments of an error event (for example a failed
// Game Center sign-in), carrying the error's description.
using System;

namespace U3DXT.Core
{
    public class U3DXTErrorEventArgs : EventArgs
    {
        public string description { get; private set; }
    }
}
