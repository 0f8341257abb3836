/*
 * Sets up the save slot screen by calling the controller during Awake.
 */
using UnityEngine;

public class SaveDataManager : MonoBehaviour
{
    public SaveDataController saveDataController;

    private void Awake()
    {
        saveDataController.doAwake();
    }
}
