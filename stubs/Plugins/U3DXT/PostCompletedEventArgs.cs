// Stand-in for U3DXT's PostCompletedEventArgs, the arguments of SocialXT.PostCompleted: whether
// the post was completed.
using System;

namespace U3DXT.iOS.Social
{
    public class PostCompletedEventArgs : EventArgs
    {
        public PostCompletedEventArgs(bool completed)
        {
            this.completed = completed;
        }

        public bool completed { get; private set; }
    }
}
