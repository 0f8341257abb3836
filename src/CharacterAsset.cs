/*
 * Holds, for one character, an editor-visible character value and an array of prefabs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New CharactersMod", menuName = "Characters/Mod")]
public class CharacterAsset : ScriptableObject
{
    [Header("查看腳色位置用")]
    public StageLibrary.Characters characters;
    public GameObject[] Prefabs;
}
