/*
 * Forwards each public method to NoteManager.instance, so anything holding this component can
 * drive the note screen without a reference to the singleton. None of the methods adds logic of
 * its own, and each needs NoteManager.instance to be set when called. The names match one to one,
 * except hide, which calls hideAnimation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NoteManagerCall : MonoBehaviour
{
    public void addNote(string i_strName)
    {
        NoteManager.instance.addNote(i_strName);
    }

    public void debugAddNoteAll()
    {
        NoteManager.instance.debugAddNoteAll();
    }

    public void debugRemoveNoteData(string i_strName)
    {
        NoteManager.instance.debugRemoveNoteData(i_strName);
    }

    public void removeNoteDataAll()
    {
        NoteManager.instance.removeNoteDataAll();
    }

    public void showLastPage()
    {
        NoteManager.instance.showLastPage();
    }

    /// <summary>
    /// 顯示并可以換頁，可以反復呼叫
    /// </summary>
    /// <param name="i_iPage"></param>
    public void show(int i_iPage)
    {
        NoteManager.instance.show(i_iPage);
    }

    /// <summary>
    /// 顯示并可以換頁，但是不可以反復呼叫
    /// </summary>
    /// <param name="i_iPage"></param>
    public void show_Unrepeatable(int i_iPage)
    {
        NoteManager.instance.show_Unrepeatable(i_iPage);
    }

    /// <summary>
    /// 更新筆記并且只顯示那一頁，關閉時會從動畫消失
    /// </summary>
    /// <param name="i_iPage"></param>
    public void showOnlyOnePage(int i_iPage)
    {
        NoteManager.instance.showOnlyOnePage(i_iPage);
    }

    /// <summary>
    /// 更新筆記并且只顯示那一頁，但是關閉時會直接消失
    /// </summary>
    /// <param name="i_iPage"></param>
    public void showOnlyOnePage_Unrepeatable(int i_iPage)
    {
        NoteManager.instance.showOnlyOnePage_Unrepeatable(i_iPage);
    }

    public void addPage(int i_iAdd)
    {
        NoteManager.instance.addPage(i_iAdd);
    }

    public void setPage(int i_iPage)
    {
        NoteManager.instance.setPage(i_iPage);
    }

    public void setOnlyOnePage(int i_iPage)
    {
        NoteManager.instance.setOnlyOnePage(i_iPage);
    }

    public void hide()
    {
        // Closes through the animated path rather than a direct hide.
        NoteManager.instance.hideAnimation();
    }
}
