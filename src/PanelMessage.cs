/*
 * Shows messages one at a time. onMessage displays a message at once when the panel is hidden and
 * queues it otherwise. Each onBtnOk shows and drops the oldest queued message or, with none left,
 * closes the panel, raising evtBtnOK either way.
 */
using UnityEngine;
using System.Collections.Generic;

public class PanelMessage : MonoBehaviour
{
    public Label labText;

    public List<string> strList = new List<string>();

    public EventSender evtBtnOK = new EventSender();

    void Awake()
    {
    }

    void Start()
    { 
    }

    public void onBtnOk()
    {
        if (strList.Count == 0)
        {
            onClose();
        }
        else
        {
            labText.setText(strList[0]);
            strList.RemoveAt(0);
        }

        evtBtnOK.DoSomething();
    }

    public void onMessage(string i_str)
    {
        if (gameObject.activeSelf)
        {
            strList.Add(i_str);
        }
        else
        {
            onOpen();
            labText.setText(i_str);
        }  
    }

    public void onOpen()
    {
        gameObject.SetActive(true);
    }

    public void onClose()
    {
        gameObject.SetActive(false);
    }
}
