/*
 * Asset type holding a single integer, which can be created from the editor's Create menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "MySubMenue/Create MyScriptableObject ")]
public class MyScriptableObject : ScriptableObject
{
    public int someVariable;
}
