/*
 * Static lookup tables for the game's locations and assets: a travel time for the current stage, a
 * background sprite name built from the stage number and time of day, and enums for stages, CG
 * images, sprites and characters. getStageTrafficTime reads SettingsOverScenes.instance and
 * getStageBackgroundName reads CanvasStageTitle.instance, so both need those singletons to exist.
 * Enum numbers matter because background names and casts to int use them.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageLibrary
{
    /// <summary>
    /// Picks a number from the two tables below by the current stage and direction; stages not
    /// matched by any case, such as 蛋黃市 or 大廳, return 0.
    /// </summary>
    public static float      getStageTrafficTime(bool i_bIntoStage)
    {
        float fReturn = 0;

        switch (SettingsOverScenes.instance.StageNow)
        {
            // Four outer stages share one pattern: true gives the traffic mode time, and false
            // gives the entry for their inner stage, which is 5; for example, 公寓 with false
            // returns the 臥室 entry, 5.
            case Stage.公寓:
                if (i_bIntoStage)
                    fReturn = s_fTrafficModeTimeDictionary[SettingsOverScenes.instance.TrafficModeNow];
                else
                    fReturn = dictionaryStageInStageTrafficTime[Stage.臥室];
                break;
            case Stage.豪華飯店:
                if (i_bIntoStage)
                    fReturn = s_fTrafficModeTimeDictionary[SettingsOverScenes.instance.TrafficModeNow];
                else
                    fReturn = dictionaryStageInStageTrafficTime[Stage.酒店];
                break;
            case Stage.百貨公司:
                if (i_bIntoStage)
                    fReturn = s_fTrafficModeTimeDictionary[SettingsOverScenes.instance.TrafficModeNow];
                else
                    fReturn = dictionaryStageInStageTrafficTime[Stage.百貨公司專櫃];
                break;
            case Stage.技固帕:
                if (i_bIntoStage)
                    fReturn = s_fTrafficModeTimeDictionary[SettingsOverScenes.instance.TrafficModeNow];
                else
                    fReturn = dictionaryStageInStageTrafficTime[Stage.技固帕店內];
                break;

            // These stages depend on direction only: true gives the current mode's time, for
            // example 10 for Motorcycle, and false gives 0.
            case Stage.車站:
            case Stage.清水集團:
            case Stage.濠記水餃:
            case Stage.海邊:
            case Stage.公園:
            case Stage.遊樂園:
            case Stage.巨蛋廣場:
            case Stage.山上:
            case Stage.蛋黃神社:
            case Stage.調查局:
            case Stage.警察局:
            case Stage.電影院:
            case Stage.醫院:
            case Stage.便利商店:
            case Stage.明里優香的房間:
            case Stage.苗香環的家:
            case Stage.北川亞希子的家:
            case Stage.深田未來的家:
            case Stage.佐佐木純跟繪里的家:
            case Stage.麻里桃子的家:
            case Stage.小倉優步的家:
            case Stage.松田喬的家:
            case Stage.吉田詩織的家:
            case Stage.渡邊奈奈的家:
            case Stage.西崎麻衣的家:
            case Stage.石橋愛海的家:
            case Stage.菅野響子的家:
            case Stage.清水三郎跟英俊的家:
            case Stage.大澤光一的家:
            case Stage.福山聖人的家:
            case Stage.竹野慎吾的家:
            case Stage.運動中心:
            case Stage.猜謎王1:
            case Stage.猜謎王2:
            case Stage.猜謎王3:
            case Stage.猜謎王4:
            case Stage.猜謎王5:
            case Stage.旅行社:
                fReturn = i_bIntoStage ? s_fTrafficModeTimeDictionary[SettingsOverScenes.instance.TrafficModeNow] : 0;
                break;
            // These stages use the Walk time, 15, on true whatever mode is selected, and 0 on
            // false.
            case Stage.餐廳:
            case Stage.會議中心:
            case Stage.國際花園:
            case Stage.電視台:
            case Stage.攝影棚:
            case Stage.表演廣場:
            case Stage.行政中心門外:
            case Stage.倉庫:
            case Stage.茶水間:
            case Stage.資料儲藏間:
            case Stage.主角座位:
                fReturn = i_bIntoStage ? s_fTrafficModeTimeDictionary[SettingsOverScenes.TrafficMode.Walk] : 0;
                break;

            // Inner stages return their own table entry, 5, in either direction.
            case Stage.臥室:
            case Stage.酒店:
            case Stage.夜店:
            case Stage.百貨公司專櫃:
            case Stage.技固帕店內:
                fReturn = dictionaryStageInStageTrafficTime[SettingsOverScenes.instance.StageNow];
                break;

            default:
                return 0f;
        }

        return fReturn;
    }

    private static Dictionary<int, string> dictionaryStageBackgroundName = new Dictionary<int, string>()
    {
        { 0,    "Scene-003-01s" },
        { 1,    "Scene-003-02s" },
        { 2,    "Scene-003-03s" },
        { 3,    "Scene-003-04s" },
        { 4,    "Scene-004-01s" }
    };

    /// <summary>
    /// Builds a name in the form Scene_NNN_VVs from the stage number padded to three digits and a
    /// variant padded to two; for example, 技固帕 (37) at hour 20 gives Scene_037_03s. Stage.Error
    /// gives an empty string.
    /// </summary>
    public static string getStageBackgroundName(Stage i_stage, int i_iVariant = -1)
    {
        if (Stage.Error == i_stage)
            return string.Empty;

        int iVariant = i_iVariant;
        // The hour is read even when a variant is passed, so CanvasStageTitle.instance must exist
        // on every call except with Stage.Error.
        int iHour = CanvasStageTitle.instance.canvasTimeAndWeather.DateTimeNow.Hour;
        // A variant of -1 means pick one from the stage and the current time; any other value is
        // used as given.
        if (-1 == iVariant)
        {
            switch (i_stage)
            {
                // These inner shops have a single background, variant 0, at every hour.
                case Stage.技固帕店內:
                case Stage.百貨公司專櫃:
                    iVariant = 0;

                    break;
                case Stage.技固帕:
                    // Hours 18 to 23 and 0 to 1 choose variant 3, hours 2 to 4 choose 4, and all
                    // other hours use the current time slot number.
                    if (18 <= iHour || 1 >= iHour)
                    {
                        iVariant = 3;
                    }
                    else if (2 <= iHour && 4 >= iHour)
                    {
                        iVariant = 4;
                    }
                    else
                    {
                        iVariant = (int)CanvasStageTitle.instance.canvasTimeAndWeather.TimeSlotNow;
                    }
                    break;
                default:
                    iVariant = (int)CanvasStageTitle.instance.canvasTimeAndWeather.TimeSlotNow;
                    break;
            }
        }

        return string.Format("Scene_{0}_{1}s", ((int)i_stage).ToString("000"), iVariant.ToString("00"));
    }

    /// <summary>
    /// 小遊戲地圖的物件
    /// </summary>
    public class SmallGame
    {
        /// <summary>
        /// 呦吃居酒屋的零食表
        /// </summary>
        public enum OrderSpriteName
        {
            Izakaya_Bt_Cuisine_00 = 0,
            Izakaya_Bt_Cuisine_01 = 1, 
            Izakaya_Bt_Cuisine_02 = 2, 
            Izakaya_Bt_Cuisine_03 = 3, 
            Izakaya_Bt_Cuisine_04 = 4, 
            Izakaya_Bt_Cuisine_05 = 5, 
            Izakaya_Bt_Cuisine_06 = 6, 
            Izakaya_Bt_Cuisine_07 = 7
        }
    }

    /// <summary>
    /// Some members are numbered out of order: CG_3180_03 is 10, CG_4040_00 restarts at 7 so that
    /// CG_4110_00 and CG_4170_00 are 8 and 9, and CG_1120_00 continues from 11 up to CG_5010_01 at
    /// 16; no two members share a value.
    /// </summary>
    public enum CG
    {
        BlackBox = -1,

        CG_1030_00,
        CG_1090_00,
        CG_1130_00,
        CG_3090_00,
        CG_3180_00,
        CG_3180_01,
        CG_3180_02,
        CG_3180_03 = 10,
        CG_4040_00 = 7,
        CG_4110_00,
        CG_4170_00,

        CG_1120_00 = 11,
        CG_3040_00,
        CG_3120_00,
        CG_5010_00,
        CG_5220_00,
        CG_5010_01,

        CG_BadEnd_00 = 100,
        CG_GoodEnd = 101
    }

    public enum CG_Expression
    {
        CG_1030_Interview,
        CG_1090_Harassment,
        CG_1130_SaySorry,
        CG_3040_3080_DrinkBeer,
        CG_3090_Clean,
        CG_3120_Swing,
        CG_3180_UnDress,
        CG_3180_BlowJob,
        CG_5010_Dream,
        CG_5220_Seaside,
        CG_5220_GoodEnd
    }

    public enum Characters
    {
        character_038,
        character_039,
        character_040,
        龍二,
        character_013,
        character_043,
        character_041,
        character_033,
        character_035,
        character_042
    }

    /// <summary>
    /// Explicit values interleave the groups: Scene_075_Bar is 4, the CG_3180 layers fill 5 to 8,
    /// Scene_030_PrayGirl and Scene_004_WaitGirl take 9 and 10, and numbering runs on from
    /// Scene_005_Cat_00 at 11 to CG_5010_00_Skirt at 33.
    /// </summary>
    public enum ResourceSpriteName
    {
        無,
        Scene_025_OldMans,
        Scene_025_SitSwingGirl,
        Scene_074_Counter,
        Scene_075_Bar,
        Scene_030_PrayGirl = 9,
        Scene_004_WaitGirl = 10,

        CG_3180_Coat = 5,
        CG_3180_Skirt,
        CG_3180_Underwear,
        CG_3180_Panties,
        Scene_005_Cat_00 = 11,
        Scene_025_Cat_01,
        Scene_025_GarbageBin,
        Scene_030_Cat_02,
        CG_BadEnd_Word_F,
        CG_BadEnd_Word_A,
        CG_BadEnd_Word_I,
        CG_BadEnd_Word_L,
        Scene_024_Cat_03,

        CG_5020_Poster00,
        CG_5020,
        Scene_004_SmallGirl,
        Scene_024_Band,
        CG_5020_word00,
        CG_5020_word01,

        Scene_024_Cat_04,
        elratra_logo_ClearBg,

        CG_5230,
        CG_5240,
        CG_5250,
        CG_5230_Background,
        Cat_Sound,

        CG_5010_00_Skirt
    }

    /// <summary>
    /// These values are the numbers used in background names, and they have gaps, for example no
    /// 12, 43 or 48; SLIPUZ is 1001 and LanreLio follows at 1002.
    /// </summary>
    public enum Stage
    {
        Error = -1,
        蛋黃市 = 1,
        公寓 = 2,
        臥室 = 3,
        車站 = 4,
        清水集團 = 5,
        大廳 = 6,
        死角 = 7,
        公司園區 = 8,
        餐廳 = 9,
        會議中心 = 10,
        國際花園 = 11,
        電視台 = 13,
        攝影棚 = 14,
        表演廣場 = 15,
        行政中心門外 = 16,
        行政中心內部 = 17,
        倉庫 = 18,
        茶水間 = 19,
        資料儲藏間 = 20,
        主角座位 = 21,
        濠記水餃 = 22,
        百貨公司 = 23,
        海邊 = 24,
        公園 = 25,
        遊樂園 = 26,
        豪華飯店 = 27,
        巨蛋廣場 = 28,
        山上 = 29,
        蛋黃神社 = 30,
        調查局 = 31,
        警察局 = 32,
        酒店 = 33,
        夜店 = 34,
        電影院 = 35,
        醫院 = 36,
        技固帕 = 37,
        便利商店 = 38,

        明里優香的房間 = 39,
        苗香環的家 = 40,
        北川亞希子的家 = 41,
        深田未來的家 = 42,
        佐佐木純跟繪里的家 = 44,
        麻里桃子的家 = 45,
        小倉優步的家 = 46,
        松田喬的家 = 47,
        吉田詩織的家 = 49,
        渡邊奈奈的家 = 50,
        西崎麻衣的家 = 51,
        石橋愛海的家 = 52,
        菅野響子的家 = 53,
        清水三郎跟英俊的家 = 55,
        大澤光一的家 = 57,
        福山聖人的家 = 58,
        竹野慎吾的家 = 61,
        魔女之家 = 63,
        占卜婆婆的店 = 66,
        運動中心 = 68,
        猜謎王1 = 69,
        猜謎王2 = 70,
        猜謎王3 = 71,
        猜謎王4 = 72,
        猜謎王5 = 73,
        百貨公司專櫃 = 74,
        技固帕店內 = 75,
        旅行社 = 77,
        SLIPUZ = 1001,
        LanreLio
    }

    /// <summary>
    /// Time per traffic mode; a mode missing from this table makes the dictionary indexer throw
    /// KeyNotFoundException.
    /// </summary>
    private static Dictionary<SettingsOverScenes.TrafficMode, float> s_fTrafficModeTimeDictionary = new Dictionary<SettingsOverScenes.TrafficMode, float>()
    {
        { SettingsOverScenes.TrafficMode.Walk,         15 },
        { SettingsOverScenes.TrafficMode.Motorcycle,   10 },
        { SettingsOverScenes.TrafficMode.Car,          5 }
    };

    /// <summary>
    /// Time for the five inner stages, read both for the inner stage itself and for its outer stage
    /// when i_bIntoStage is false.
    /// </summary>
    private static Dictionary<Stage, float> dictionaryStageInStageTrafficTime = new Dictionary<Stage, float>()
    {
        { Stage.臥室,         5 },
        { Stage.酒店,         5 },
        { Stage.夜店,         5 },
        { Stage.百貨公司專櫃, 5 },
        { Stage.技固帕店內,   5 }
    };

    /// <summary>
    /// Tilemap numbers start at 0 and differ from the Stage values with the same names.
    /// </summary>
    public enum Tilemap
    {
        Error           = -1,
        蛋黃市          = 0,
        公司園區        = 1,
        行政中心內部    = 2,
    }
}
