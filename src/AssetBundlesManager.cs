/*
 * Loads the game's AssetBundles from the platform folder under StreamingAssets and serves their
 * contents through static getters. doStart loads the resource, stage background and small-game
 * sprite bundles. It then loads the fungus bundle, instantiating and starting a FungusManager,
 * then parses flowchart JSON from that same bundle, and last loads the character and CG face
 * assets. Each loader returns early when its bundle is already loaded. unloadAssetAll, also run
 * from OnDestroy, releases the bundles and nulls the fields, so a later doStart loads them again.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static StageLibrary;

public class AssetBundlesManager : MonoBehaviour
{
    public static readonly string s_strAssetFolder = "StandaloneWindows";
    public FungusManager fungusManager;
    private static AssetBundle s_assetBundleResource;
    private static AssetBundle s_assetBundleStageBackground;
    private AssetBundle assetBundleFungus;
    private AssetBundle assetBundleCharactersFace;
    private static AssetBundle s_assetBundleSmallGameSprite;
    /// <summary>
    /// Flowchart selections keyed by stage name, then by the date and time strings the getters
    /// receive, filled from "{value}.json".
    /// </summary>
    static Dictionary<string, Dictionary<string, Dictionary<string, List<SelectFlowchartData>>>> selectFlowchartDatas = new Dictionary<string, Dictionary<string, Dictionary<string, List<SelectFlowchartData>>>>();
    /// <summary>
    /// Same shape as selectFlowchartDatas, filled from "{value}_global.json".
    /// </summary>
    static Dictionary<string, Dictionary<string, Dictionary<string, List<SelectFlowchartData>>>> selectCommonFlowchartDatas = new Dictionary<string, Dictionary<string, Dictionary<string, List<SelectFlowchartData>>>>();
    /// <summary>
    /// Has no stage level. Filled from "front.json" and keyed by date string, then time string.
    /// </summary>
    static Dictionary<string, Dictionary<string, List<SelectFlowchartData>>> selectFrontFlowchartDatas = new Dictionary<string, Dictionary<string, List<SelectFlowchartData>>>();
    /// <summary>
    /// Indexed by the (int) value of Characters. CGExpressionAssets below is indexed the same way
    /// by CG_Expression.
    /// </summary>
    static CharacterExpressionAsset[] characterExpressionAssets;
    static CharacterExpressionAsset[] CGExpressionAssets;

    private void loadAssetBundleResource()
    {
        // The bundle field is static, so a bundle loaded by an earlier instance is reused. A
        // failed load leaves the field null, and the next call tries again.
        if (s_assetBundleResource) return;
        string strAssetPath = System.IO.Path.Combine(Application.streamingAssetsPath, s_strAssetFolder);
        s_assetBundleResource = AssetBundle.LoadFromFile(System.IO.Path.Combine(strAssetPath, "resourcetest"));
        if (!s_assetBundleResource)
        {
            return;
        }
    }

    private void loadAssetBundleStageBackground()
    {
        if (s_assetBundleStageBackground) return;
        string strAssetPath = System.IO.Path.Combine(Application.streamingAssetsPath, s_strAssetFolder);
        s_assetBundleStageBackground = AssetBundle.LoadFromFile(System.IO.Path.Combine(strAssetPath, "stagebackground"));
        if (!s_assetBundleStageBackground)
        {
            return;
        }
    }

    private void loadFungus()
    {
        if (assetBundleFungus) return;
        // If fungusManager is already assigned, the bundle is not opened here; loadFlowchartDatas
        // opens it later. In both cases the manager is activated and its doStart runs.
        if (!fungusManager)
        {
            string strAssetPath = System.IO.Path.Combine(Application.streamingAssetsPath, s_strAssetFolder);
            assetBundleFungus = AssetBundle.LoadFromFile(System.IO.Path.Combine(strAssetPath, "fungus"));
            if (!assetBundleFungus)
            {
                return;
            }
            GameObject goFungus = assetBundleFungus.LoadAsset<GameObject>("Fungus");
            if (goFungus)
            {
                fungusManager = Instantiate(goFungus).GetComponent<FungusManager>();
            }
            else
            {
                return;
            }
        }
        fungusManager.gameObject.SetActive(true);
        fungusManager.doStart();
    }

    private void loadCharactersAndCGFace()
    {
        if (assetBundleCharactersFace) return;
        string strAssetPath = System.IO.Path.Combine(Application.streamingAssetsPath, s_strAssetFolder);
        assetBundleCharactersFace = AssetBundle.LoadFromFile(System.IO.Path.Combine(strAssetPath, "charactersface"));
        if (!assetBundleCharactersFace)
        {
            return;
        }
        // Asset names are the enum names. Enum.GetNames orders them by value, so slot i matches
        // the (int) cast in the getters only while the enum values run 0, 1, 2… without gaps. A
        // name missing from the bundle leaves a null slot.
        string[] strFaceSpriteNameAr = Enum.GetNames(typeof(Characters));
        string[] strExpressionSpriteNameAr = Enum.GetNames(typeof(CG_Expression));
        characterExpressionAssets = new CharacterExpressionAsset[strFaceSpriteNameAr.Length];
        CGExpressionAssets = new CharacterExpressionAsset[strExpressionSpriteNameAr.Length];
        for (int i = 0, max = strFaceSpriteNameAr.Length; i < max; i++)
        {
            characterExpressionAssets[i] = assetBundleCharactersFace.LoadAsset<CharacterExpressionAsset>(strFaceSpriteNameAr[i]);
        }
        for (int i = 0, max = strExpressionSpriteNameAr.Length; i < max; i++)
        {
            CGExpressionAssets[i] = assetBundleCharactersFace.LoadAsset<CharacterExpressionAsset>(strExpressionSpriteNameAr[i]);
        }
    }

    private void loadFlowchartDatas()
    {
        // Reuses the bundle that loadFungus opened, and opens it here when loadFungus skipped it.
        if (assetBundleFungus == null)
        {
            string strAssetPath = System.IO.Path.Combine(Application.streamingAssetsPath, s_strAssetFolder);
            assetBundleFungus = AssetBundle.LoadFromFile(System.IO.Path.Combine(strAssetPath, "fungus"));
            if (!assetBundleFungus)
            {
                return;
            }
        }
        foreach (Stage flowchartSceneType in Enum.GetValues(typeof(Stage)))
        {
            // Assets are named by the stage's numeric value but stored under its name. A stage
            // with value 3 reads "3.json" and "3_global.json" and is stored under that stage's
            // ToString().
            TextAsset textAsset = assetBundleFungus.LoadAsset(string.Format("{0}.json", (int)flowchartSceneType)) as TextAsset;
            TextAsset textAssetCommon = assetBundleFungus.LoadAsset(string.Format("{0}_global.json", (int)flowchartSceneType)) as TextAsset;

            if (textAsset != null)
            {
                // Indexer assignment replaces any earlier entry for the stage. Stages without a
                // file keep what they had.
                selectFlowchartDatas[flowchartSceneType.ToString()] = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, List<SelectFlowchartData>>>>(textAsset.text);
            }

            if (textAssetCommon != null)
            {
                selectCommonFlowchartDatas[flowchartSceneType.ToString()] = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, List<SelectFlowchartData>>>>(textAssetCommon.text);
            }
        }
        // If front.json is missing, selectFrontFlowchartDatas keeps its previous contents.
        TextAsset textAsetFront = assetBundleFungus.LoadAsset("front.json") as TextAsset;
        if (textAsetFront == null)
        {
            return;
        }
        selectFrontFlowchartDatas = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, List<SelectFlowchartData>>>>(textAsetFront.text);
    }

    public void loadAssetBundleSmallGameSprite()
    {
        if (s_assetBundleSmallGameSprite) return;
        string strAssetPath = System.IO.Path.Combine(Application.streamingAssetsPath, s_strAssetFolder);
        s_assetBundleSmallGameSprite = AssetBundle.LoadFromFile(System.IO.Path.Combine(strAssetPath, "smallgamesprite"));
        if (!s_assetBundleSmallGameSprite)
        {
            return;
        }
    }

    private void OnDestroy()
    {
        unloadAssetAll();
    }

    public void doStart()
    {
        loadAssetBundleResource();
        loadAssetBundleStageBackground();
        loadAssetBundleSmallGameSprite();
        loadFungus();
        loadFlowchartDatas();
        loadCharactersAndCGFace();
    }


    /// <summary>
    /// Requires doStart to have loaded the stage background bundle first. The sprite is loaded from
    /// the bundle on every call.
    /// </summary>
    public static Sprite getStageBackground(string i_strStageBackgroundName)
    {
        return s_assetBundleStageBackground.LoadAsset<Sprite>(i_strStageBackgroundName);
    }

    public static Sprite getResourceSprite(string i_strResourceName)
    {
        return s_assetBundleResource.LoadAsset<Sprite>(i_strResourceName);
    }

    /// <summary>
    /// Before the face bundle has loaded, the arrays are null and a new CharacterExpressionAsset is
    /// returned instead of a cached one.
    /// </summary>
    public static CharacterExpressionAsset getCharacterExpression(Characters i_characters)
    {
        if (characterExpressionAssets == null)
        {
            return new CharacterExpressionAsset();
        }
        return characterExpressionAssets[(int)i_characters];
    }

    public static CharacterExpressionAsset getCGExpression(CG_Expression i_CGExpressin)
    {
        if (CGExpressionAssets == null)
        {
            return new CharacterExpressionAsset();
        }
        return CGExpressionAssets[(int)i_CGExpressin];
    }

    /// <summary>
    /// Checks all three key levels with ContainsKey. On a hit, the cached list itself is returned,
    /// so changing it changes the cache. Any missing key yields a fresh empty list.
    /// </summary>
    public static List<SelectFlowchartData> getFlowchartData(Stage i_flowchartSceneType, string i_strDatetime, string i_strTime)
    {
        string key = i_flowchartSceneType.ToString();
        if (selectFlowchartDatas.ContainsKey(key)
            && selectFlowchartDatas[key].ContainsKey(i_strDatetime)
            && selectFlowchartDatas[key][i_strDatetime].ContainsKey(i_strTime))
        {
            return selectFlowchartDatas[key][i_strDatetime][i_strTime];
        }
        return new List<SelectFlowchartData>();
    }

    public static List<SelectFlowchartData> getCommonFlowchartData(Stage i_flowchartSceneType, string i_strDatetime, string i_strTime)
    {
        string key = i_flowchartSceneType.ToString();
        if (selectCommonFlowchartDatas.ContainsKey(key)
            && selectCommonFlowchartDatas[key].ContainsKey(i_strDatetime)
            && selectCommonFlowchartDatas[key][i_strDatetime].ContainsKey(i_strTime))
        {
            return selectCommonFlowchartDatas[key][i_strDatetime][i_strTime];
        }
        return new List<SelectFlowchartData>();
    }

    /// <summary>
    /// Same lookup as getFlowchartData, over the two-level front data.
    /// </summary>
    public static List<SelectFlowchartData> getFrontFlowchartData(string i_strDatetime, string i_strTime)
    {
        if (selectFrontFlowchartDatas.ContainsKey(i_strDatetime))
        {
            if (selectFrontFlowchartDatas[i_strDatetime].ContainsKey(i_strTime))
            {
                return selectFrontFlowchartDatas[i_strDatetime][i_strTime];
            }
            else
            {
                return new List<SelectFlowchartData>();
            }
        }
        else
        {
            return new List<SelectFlowchartData>();
        }
    }

    public static Sprite getSmallGameSprite(string i_SmallGameSpriteName)
    {
        return s_assetBundleSmallGameSprite.LoadAsset<Sprite>(i_SmallGameSpriteName);
    }

    /// <summary>
    /// Static bundles are released along with the instance ones, so the static sprite getters have
    /// no bundle until the next doStart. The flowchart dictionaries and face arrays are not
    /// cleared.
    /// </summary>
    public void unloadAssetAll()
    {
        unloadAssetBundle(ref s_assetBundleResource);
        unloadAssetBundle(ref assetBundleFungus);
        unloadAssetBundle(ref s_assetBundleStageBackground);
        unloadAssetBundle(ref assetBundleCharactersFace);
        unloadAssetBundle(ref s_assetBundleSmallGameSprite);
    }

    static void unloadAssetBundle(ref AssetBundle i_assetBundle)
    {
        if (i_assetBundle != null)
        {
            // Unload(false) frees the bundle but keeps objects already loaded from it. Nulling
            // through ref clears the caller's field itself, which lets the load methods load it
            // again.
            i_assetBundle.Unload(false);
            i_assetBundle = null;
        }
    }
}
