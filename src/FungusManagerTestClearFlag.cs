/*
 * Offers a parameterless method that resets player flags through FungusManager's static helper.
 */
using UnityEngine;

public class FungusManagerTestClearFlag : MonoBehaviour
{
    public void clearFlag()
    {
        FungusManager.testClearPlayerFlagDictionary();
    }
}
