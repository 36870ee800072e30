/*
 * Queries the Addressables download size for a label and shows a confirm panel when it exceeds
 * DownloadThreshold. Otherwise it continues at once: it plays music if enabled and loads the main
 * scene through the loader. Only handheld devices start the query in Start.
 * CommenceAddressableDownload starts the download, Update shows its percentage, and
 * DownloadComplete continues and releases it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class UpdateManager : MonoBehaviour
{
    /// <summary>
    /// Compared with the byte count from GetDownloadSizeAsync; sizes at or below it skip the
    /// confirmation.
    /// </summary>
    public long DownloadThreshold = 500000;
    public AssetLabelReference assetLabelReference;
    public GameObject ConfirmDownloadPanel;
    private AsyncOperationHandle videoBundleDownload;
    private AsyncOperationHandle<long> downloadSizeReturn;
    public TextMeshProUGUI loadingProgress;
    public MusicPlayer myPlayer;
    private bool downloadingBundle = false;
    void Start()
    {
        if (SystemInfo.deviceType == DeviceType.Handheld)
        {
            startUpdateDownload();
        }
    }

    public void startUpdateDownload()
    {
        loadingProgress.text =  string.Format("Loading: {0}%", 0);
        downloadSizeReturn = Addressables.GetDownloadSizeAsync(assetLabelReference);
        downloadSizeReturn.Completed += DownloadSizeAcquired;
    }

    private void DownloadComplete(AsyncOperationHandle handle)
    {
        ReadyToContinue();
        Addressables.Release(handle);
    }

    private void DownloadSizeAcquired(AsyncOperationHandle<long> handle)
    {
        //if we couldn't get the download size (which typically should only be needed when we have something above 0 KB)
        if (handle.Status != AsyncOperationStatus.Succeeded)
        {
            // A failed size query does not block play; the game continues without downloading.
            Addressables.Release(handle);
            ReadyToContinue();
            return;
        }
        if (handle.Result > DownloadThreshold) //file is greater than 500 KB, ask for confirmation
        {
            ConfirmDownloadPanel.SetActive(true);
        }
        else
        {
            ReadyToContinue();
        }
        // The handle is released on every path once its Result has been read.
        Addressables.Release(handle);
    }

    public void CommenceAddressableDownload()
    {
        ConfirmDownloadPanel.SetActive(false);
        // false keeps the handle alive, so PercentComplete can still be read in Update;
        // DownloadComplete releases it.
        videoBundleDownload = Addressables.DownloadDependenciesAsync(assetLabelReference.RuntimeKey, false);
        videoBundleDownload.Completed += DownloadComplete;
        downloadingBundle = true;
    }

    void Update()
    {
        if (downloadingBundle)
        {
            // PercentComplete runs from 0 to 1, so 0.374 shows as 37% after truncation.
            loadingProgress.text = string.Format("Loading: {0}%", (int)(videoBundleDownload.PercentComplete * 100));
        }
    }

    public void ReadyToContinue()
    {
        // Music counts as on when IS_MUSIC_ON has never been written.
        if (PlayerPrefs.GetInt("IS_MUSIC_ON", 1) == 1)
        {
            myPlayer.Play();
        }
        
        ConfirmDownloadPanel.SetActive(false);
        // Clearing the flag stops Update from reading the download handle, which DownloadComplete
        // releases right after this method returns.
        downloadingBundle = false;
        loadingProgress.text = "Ready!";
        LoaderSettings loaderSettings = new LoaderSettings()
        {
            backgroundImage = "Images/Loaders/introgeneral" + Random.Range(1, 5),
            nextScenes = new[] { "MainScene" }
        };

        LoaderManager.instance.Load(loaderSettings);
    }

}
