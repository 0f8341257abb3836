/*
 * Loads the notedata asset bundle from streaming assets once into a static field shared by every
 * instance, then looks up NoteDataAsset entries by name. doAwake must run before any lookup.
 */
using System.IO;
using UnityEngine;

public class NoteAssetBundlesManager : MonoBehaviour
{
    NoteDataAsset[] noteDataAssetAr;
    static AssetBundle assetBundleThis;

    private void loadAssetbundle()
    {
        // The bundle is static, so later instances reuse it.
        if (assetBundleThis != null)
        {
            return;
        }

        string tmpAssetFolderPath = Path.Combine(Application.streamingAssetsPath,
            AssetBundlesManager.s_strAssetFolder);

        assetBundleThis = AssetBundle.LoadFromFile(Path.Combine(tmpAssetFolderPath, "notedata"));

        if (assetBundleThis == null)
        {
            return;
        }
    }

    public void doAwake()
    {
        loadAssetbundle();
    }

    public NoteDataAsset getNoteDataFromAssetName(string i_strAssetName)
    {
        return assetBundleThis.LoadAsset<NoteDataAsset>(i_strAssetName);
    }
}
