using UnityEngine;

public class TabsSelectBroder : MonoBehaviour {

    public Transform selectBroder;
    public Transform[] tabTitles;

    //切換 傳入參照物件 child child物件在 父物件的第一 讓動畫升起在另一個物件位置
    public void changeSelectBroderToIndex(int i_iIndex)
    {
        //另父物件為呼叫物件
        selectBroder.SetParent(tabTitles[i_iIndex]);
        //初始化 原本座標
        selectBroder.localPosition = Vector3.zero;
        //自身則為第一
        selectBroder.SetAsFirstSibling();
    }
}
