/*
 * Holds the navigation buttons of one tilemap. doAwake hands them that tilemap's Navigation4Tilemap;
 * onButtonIndex fires the button at the given index, as the zoom map's button of the same index asks.
 */
using UnityEngine;

public class Navigation4TilemapButtonManager : MonoBehaviour
{
    public Navigation4TilemapButton[] navigation4TilemapButtonAr;

    public void doAwake(Navigation4Tilemap i_navigation4Tilemap)
    {
        for (int i = 0; i < navigation4TilemapButtonAr.Length; i++)
        {
            navigation4TilemapButtonAr[i].navigation4Tilemap = i_navigation4Tilemap;
        }
    }

    public void onButtonIndex(string i_strIndex)
    {
        int l_iIndex = StaticFunctionEvbetec.intTryParse(i_strIndex);
        if (l_iIndex < 0 || l_iIndex >= navigation4TilemapButtonAr.Length)
        {
            return;
        }
        navigation4TilemapButtonAr[l_iIndex].invokeButton();
    }
}
