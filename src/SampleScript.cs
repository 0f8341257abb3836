/*
 * Gathers small sample routines that stand apart and do not feed one another. The only lasting
 * state is the set of transforms that have asked to disable control.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using DG.Tweening;

public class SampleScript : MonoBehaviour {
    private WaitForSeconds waitAdsReady = new WaitForSeconds(2);

    /// <summary>
    /// In both enums Error is the first member, value 0, so an unset field reads as Error.
    /// </summary>
    public enum AddType
    {
        Error,
        CoinFromAds,
        CoinFromPurchase
    }
    public enum CardType
    {
        Error,
        Monster,
        Skill
    }

    private UnityEngine.UI.Image image;

    public delegate void DoAfterAdd(bool i_bSuccess);
    DoAfterAdd doAfterAdd;

    /// <summary>
    /// Bundles an add's source, its amount and the callback that receives the success flag.
    /// </summary>
    public class DoAfterAddData
    {
        public AddType addType;
        public DoAfterAdd doAfterAdd;
        public int iAdd;
        public DoAfterAddData(AddType i_addType, DoAfterAdd i_doAfterAdd, int i_iAdd)
        {
            addType = i_addType;
            doAfterAdd = i_doAfterAdd;
            iAdd = i_iAdd;
        }
    }

    /// <summary>
    /// 事件呼叫
    /// </summary>
    EventSenderT<int> eventTestDelegate = new EventSenderT<int>();

	[HideInInspector]
    [SerializeField]

	void Start () {
        // The coroutine only waits the two seconds held in waitAdsReady and then ends.
        StartCoroutine(waitUntilReady());

        // Calls setDateAndTime by name right away, then every 60 seconds until CancelInvoke or
        // destruction.
        InvokeRepeating("setDateAndTime", 0, 60 * 1.0f);
    }

    IEnumerator waitUntilReady()
    {
        yield return waitAdsReady;
    }

    void setDateAndTime()
    {
    }

    void testDelegate()
    {
        eventTestDelegate.Register((int i) =>
        {
            return;
        });
        eventTestDelegate.DoSomething(5);
    }

    void imageSprite()
    {

    }

    void randomRarity()
    {
    

    }

    void onClick()
    {
    }


    void stringBuilderAndAnalyticsCustomEvent()
    {
        StringBuilder l_sbEvent = new StringBuilder();

        string l_strIDFA = string.Empty;
        Application.RequestAdvertisingIdentifierAsync(
            (string advertisingId, bool trackingEnabled, string error) =>
            {
                // The dashes are removed from the identifier before it is stored.
                l_strIDFA = advertisingId.Replace("-", string.Empty);

                // Each value is followed by a comma, so more fields can be appended to form one
                // comma-separated line.
                l_sbEvent.AppendFormat("{0},", l_strIDFA);
            }
        );
    }

	public void addValue(DoAfterAddData i_data)
    {
        if (i_data == null) { addValue(new DoAfterAddData(AddType.CoinFromAds, null, 123)); }
    }

    public void SaveData<T>(string key, T source)
    {
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        StringWriter writer = new StringWriter();
        // Writes source as XML text into the in-memory writer. The XmlSerializer constructor
        // throws if T cannot be serialized.
        serializer.Serialize(writer, source);
    }

    void unionList()
    {
        var lista = new List<int>() { 2, 2, 2, 3, 3, 3, 4 };
        var listb = new List<int>() { 1, 3, 4, 5, 6 };
        // Union keeps first appearances in order and drops repeats, so the result is 2, 3, 4, 1,
        // 5, 6.
        var unionAB = lista.Union(listb).ToList();

        foreach (var i in unionAB)
        {
        }
    }

    HashSet<Transform> disableControllSourceHashSet = new HashSet<Transform>();
    public void setDisable(Transform i_transformSource)
    {
        setDisable(i_transformSource, true);
    }
    public void setEnable(Transform i_transformSource)
    {
        setDisable(i_transformSource, false);
    }
    /// <summary>
    /// Because this is a set, disabling a transform twice keeps one entry, and enabling one that
    /// was never added does nothing.
    /// </summary>
    public void setDisable(Transform i_transformSource, bool i_bDisable)
    {
        if (i_bDisable)
        {
            disableControllSourceHashSet.Add(i_transformSource);
        }
        else
        {
            disableControllSourceHashSet.Remove(i_transformSource);
        }
    }


}
