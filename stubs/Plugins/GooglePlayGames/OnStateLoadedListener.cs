// Stand-in for Google Play Games' OnStateLoadedListener, the callbacks of the cloud save
// (PlayGamesPlatform.LoadState and UpdateState).
namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener
    {
        void OnStateLoaded(bool success, int slot, byte[] data);

        void OnStateSaved(bool success, int slot);

        byte[] OnStateConflict(int slot, byte[] local, byte[] server);
    }
}
