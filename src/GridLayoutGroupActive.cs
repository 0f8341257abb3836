/*
 * Switches GridLayoutGroup components, together with their paired ContentSizeFitter components, on
 * immediately or off one frame later. Disabling waits for WaitForEndOfFrame, so the layout rebuilt
 * in the current frame is applied before the components stop updating it. contentSizeFitters is
 * either empty or matched index for index with gridLayoutGroups, and in that case it must be at
 * least as long.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GridLayoutGroupActive : MonoBehaviour
{
    public GridLayoutGroup[] gridLayoutGroups;
    public ContentSizeFitter[] contentSizeFitters;


    /// <summary>
    /// Index shared between setActiveForIndex and the delayed close; the coroutine sets it back to
    /// the index it was started for, so a later call in the same frame does not change which entry
    /// is closed.
    /// </summary>
    private int iIndex = 0;

    private void openEnabled()
    {
        for (int index = 0; index < gridLayoutGroups.Length; index++)
        {
            gridLayoutGroups[index].enabled = true;
            if (contentSizeFitters.Length != 0)
            {
                contentSizeFitters[index].enabled = true;
            }
        }
    }

    /// <summary>
    /// Fitters are turned off before their grids, the reverse of the order used when turning them
    /// on.
    /// </summary>
    private void closeEnabled()
    {
        for (int index = 0; index < gridLayoutGroups.Length; index++)
        {
            if (contentSizeFitters.Length != 0)
            {
                contentSizeFitters[index].enabled = false;
            }

            gridLayoutGroups[index].enabled = false;
        }
    }

    private void openEnabledForIndex()
    {
        gridLayoutGroups[iIndex].enabled = true;
        if (contentSizeFitters.Length != 0)
        {
            contentSizeFitters[iIndex].enabled = true;
        }
    }

    private void closeEnabledForIndex()
    {
        if (contentSizeFitters.Length != 0)
        {
            contentSizeFitters[iIndex].enabled = false;
        }

        gridLayoutGroups[iIndex].enabled = false;

    }





    IEnumerator WaitForFrameCloseAllGridLayoutGroup()
    {
        yield return new WaitForEndOfFrame();
        closeEnabled();
    }

    IEnumerator WaitForFrameCloseSingleGridLayoutGroup(int i_Index)
    {
        yield return new WaitForEndOfFrame();
        iIndex = i_Index;
        closeEnabledForIndex();
    }


    public void setActiveForAll(bool i_IsOpen)
    {
        // With an empty gridLayoutGroups array, both public calls do nothing.
        if (gridLayoutGroups.Length == 0) return;

        if (i_IsOpen)
        {
            openEnabled();
        }
        else
        {
            StartCoroutine(WaitForFrameCloseAllGridLayoutGroup());
        }
    }

    public void setActiveForIndex(bool i_IsOpen, int i_Index)
    {
        if (gridLayoutGroups.Length == 0) return;
        iIndex = i_Index;

        if (i_IsOpen)
        {
            openEnabledForIndex();
        }
        else
        {
            StartCoroutine(WaitForFrameCloseSingleGridLayoutGroup(i_Index));
        }
    }


}
