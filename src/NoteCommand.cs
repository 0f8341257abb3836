/*
 * Fungus command that adds a note to the NoteManager singleton, keyed by the name of the
 * GameObject this command sits on, then continues. Only one mode, addNote, exists, so the default
 * branches in OnEnter and GetSummary are never reached with a valid value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fungus;
using System.Linq;                                          // SequenceEqual、ToList

[CommandInfo("Evbetec",                        
             "Note", 
             "筆記控制")]
[AddComponentMenu("Note")]

/// <summary>
/// 筆記控制
/// </summary>
public class NoteCommand : Command
{
    public enum NoteShowType
    {
        /// <summary>
        /// Numbered 200; Unity saves the number, so changing it alters existing commands.
        /// </summary>
        addNote = 200
    }

    [Tooltip("顯示模式")]
    public NoteShowType noteShowType = NoteShowType.addNote;

    public override void OnEnter()
    {

        switch (noteShowType)
        {
            case (NoteShowType.addNote):
                // name is Component.name, which Unity takes from the owning GameObject, so every
                // NoteCommand on one object adds the same note name.
                NoteManager.instance.addNote(name);
                break;
            default:
                break;
        }

        Continue();
    }

    public override Color GetButtonColor()
    {
        return new Color32(79, 216, 255, 255);
    }

    public override string GetSummary()
    {
        string strReturn = string.Empty;

        switch (noteShowType)
        {
            case (NoteShowType.addNote):
                strReturn = string.Format("{0} name：{1}", noteShowType.ToString(), name);
                break;
            default:
                strReturn = string.Empty;
                break;
        }

        return strReturn;
    }
}
