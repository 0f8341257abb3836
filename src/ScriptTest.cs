/*
 * Test behaviour. It caps the frame rate at 60 and sets the camera's culling mask to layer 10
 * alone (1024). Test copies the camera's mask back into layerMask.
 */
using UnityEngine;
using UnityEngine.UI;
using DoozyUI;

public class ScriptTest : MonoBehaviour
{
    public GameObject gameobjectTest;
    private float fTimeStart, fTimeEnd;
    public MyScriptableObject myScriptableObject;
    public Text textSave;
    public LayerMask layerMask;
    public Camera cameraThis;
    int iLayerValue = 13;
    private void Awake()
    {
        Application.targetFrameRate = 60;
    
    }
    void Start()
    {

        layerMask.value = 1024;
        cameraThis.cullingMask = layerMask;
        for (int i = 0; i < 15; i ++)
        {
            check(i);
        }
    }
    void check(int i_i)
    {
        // << binds tighter than & and ==, so this checks whether bit i_i of iLayerValue is set.
        bool flag = (iLayerValue & 1 << i_i) == 1 << i_i;
    }
    public void Test()
    {
        layerMask = cameraThis.cullingMask;
    }
}
