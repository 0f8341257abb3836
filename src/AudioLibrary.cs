/*
 * Declares the BGM enum of background-music identifiers, grouped by region, with Error = -1 as the
 * only negative value and explicit numbers for every member.
 */
using UnityEngine;

/// <summary>
/// 存放BGM與SE，並提供給SceneManager等需要撥放的人;
/// 實際撥放由CanvasAudioManager決定;
/// </summary>
public class AudioLibrary : MonoBehaviour
{
    /// <summary>
    /// Values are explicit and not contiguous: the 一般事件 region ends at 8 and the 親密度 region starts
    /// at 13, so 9 to 12 have no named member, and casting one of those ints to BGM yields an
    /// unnamed value instead of failing.
    /// </summary>
    public enum BGM
    {
        /// <summary>
        /// Error = -1 sits outside the 0..55 span used by every named entry.
        /// </summary>
        Error = -1,

        #region 角色主題
        魔女 = 0,
        西城日正 = 1,
        森岡青渚 = 2,
        日高圓 = 3,
        #endregion
        #region 蛋黄市
        開頭 = 4,
        蛋黃市 = 5,
        #endregion
        #region 一般事件
        無事件 = 6,
        猜謎王 = 7,
        變態狀況 = 8,
        #endregion
        #region 親密度
        住持 = 13,
        明里優香 = 14,
        苗香環 = 15,
        北川亞希子 = 16,
        深田未來 = 17,
        佐佐木惠理 = 18,
        佐佐木純 = 19,
        麻里桃子 = 20,
        小倉優步 = 21,
        松田喬 = 22,
        百川亞美 = 23,
        吉田詩織 = 24,
        渡邊奈奈 = 25,
        西崎麻衣 = 26,
        石橋愛海 = 27,
        菅野響子 = 28,
        水野明日香 = 29,
        川津若葉 = 30,
        大澤光一 = 31,
        #endregion
        #region EventBGM
        普通事件 = 32,
        主題曲 = 33,
        #endregion

        #region StageBGM;
        公寓 = 34,
        臥室 = 35,
        車站 = 36,
        清水集團 = 37,
        死角 = 38,
        會議中心 = 39,
        電視台 = 40,
        茶水間 = 41,
        濠記水餃 = 42,
        百貨公司 = 43,
        海邊 = 44,
        公園 = 45,
        豪華飯店 = 46,
        蛋黃神社 = 47,
        調查局 = 48,
        警察局 = 49,
        電影院 = 50,
        北川亞希子的家 = 51,
        大澤光一的家 = 52,
        百貨公司專櫃 = 53,
        春夢 = 54,
        找到貓咪 = 55,
        #endregion
    }
}
