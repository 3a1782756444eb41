/*
 * Names the states of a download, from idle through preprocessing and downloading to completed or
 * cancelled.
 */
namespace WindowsFormsApp1
{
    public enum DownloadStatus
    {
        DownloadStatusIdle,
        DownloadStatusPreprocessing,
        DownloadStatusDownloading,
        DownloadStatusDownloadingPlayList,
        DownloadStatusCompleted,
        DownloadStatusCancelled
    }
}
