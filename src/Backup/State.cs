/*
 * Lists save and load result states; MAX follows the last state.
 */
namespace Backup
{
    public enum State
    {
        None,
        SaveComplate,
        LoadComplate,
        LoadFailedNotFoundCheckSum,
        LoadFailedInvalidCheckSum,
        LoadFailedNotFoundBothFile,
        MAX
    }
}
