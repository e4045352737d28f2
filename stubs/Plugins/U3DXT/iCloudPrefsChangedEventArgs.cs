// Stand-in for U3DXT's iCloudPrefsChangedEventArgs, the arguments of a change made to the iCloud
// key-value store from another device. The in-memory stand-in store never changes from outside.
using System;

namespace U3DXT.iOS.Data
{
    public class iCloudPrefsChangedEventArgs : EventArgs
    {
    }
}
