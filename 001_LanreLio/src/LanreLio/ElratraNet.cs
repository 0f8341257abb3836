using System.Collections;
using UnityEngine;

namespace LanreLio
{
    public class ElratraNet : MonoBehaviour
    {
        private bool bGetTimeSuccessfully;
        private bool bGetSnSuccessfully;
        private string strSnSaveKey = "SN_20181031";
        private string strItemSaveKey = "Item_20181031";
        private string strSN = string.Empty;
        private string strItem = string.Empty;

        public EventSenderT<bool> eventGift = new EventSenderT<bool>();
        public EventSenderT<string[]> eventGiftSNandItem = new EventSenderT<string[]>();

        private Active.Services.TimeService timeService = new Active.Services.TimeService();
        private Active.Services.ActiveService activeService = new Active.Services.ActiveService();
        private System.DateTime datetimeLimitTaiwan = new System.DateTime(2018, 11, 1, 0, 0, 0);
        private System.DateTime datetimeNow = System.DateTime.MinValue;
        private WaitForSeconds waitGetTimeRetry = new WaitForSeconds(5);
        private WaitForSeconds waitGetSnTimeRetry = new WaitForSeconds(5);

        #region MEMO
        /*
        时效为2018/11/01 零时零分 , 也就是2018/10/31 23:59:59秒后失效
        */
        #endregion

        private IEnumerator waitUntilGetTimeData()
        {
            while (bGetTimeSuccessfully == false)
            {
                timeService.getTimeData(delegate (Active.Models.TimeModel.Response res)
                {
                    if (res.code == 100)
                    {
                        onTimeData(res.data);
                    }
                });
                yield return waitGetTimeRetry;
            }
        }

        private void onTimeData(Active.Models.TimeModel.TimeData i_timeData)
        {
            if (i_timeData == null)
                return;

            if (bGetTimeSuccessfully == true)
                return;

            bGetTimeSuccessfully = true;
            datetimeNow = StaticFunctionEvbetec.convertStringToDateTime(i_timeData.dateTime);

            if (datetimeNow >= datetimeLimitTaiwan)
            {
                disableGift();
            }
            else
            {
                InvokeRepeating("addDateTimeNow", 60, 60);
                strSN = PlayerPrefsStorage.LoadData<string>(strSnSaveKey);
                strItem = PlayerPrefsStorage.LoadData<string>(strItemSaveKey);

                if (string.IsNullOrEmpty(strSN))
                {
                    StartCoroutine(waitUntilGetSnData());
                }
                else
                {
                    eventGiftSNandItem.DoSomething(new string[] { strSN, strItem });
                    eventGift.DoSomething(true);
                }
            }
        }

        private void addDateTimeNow()
        {
            datetimeNow = datetimeNow.AddSeconds(60);

            if (datetimeNow >= datetimeLimitTaiwan)
                disableGift();
        }
        private void disableGift()
        {
            eventGift.DoSomething(false);
        }

        private IEnumerator waitUntilGetSnData()
        {
            while (bGetSnSuccessfully == false)
            {
                activeService.getSnData(delegate (Active.Models.ActiveModel.Response res)
                {
                    if (res.code == 100)
                    {
                        onSnData(res.data);
                    }
                    else
                    {
                        eventGift.DoSomething(false);
                    }
                });
                yield return waitGetSnTimeRetry;
            }
        }

        private void onSnData(Active.Models.ActiveModel.ActiveData i_snData)
        {
            if (i_snData == null)
                return;

            if (bGetSnSuccessfully == true)
                return;

            bGetSnSuccessfully = true;
            strSN = i_snData.sn;
            strItem = i_snData.item;

            PlayerPrefsStorage.SaveData(strSnSaveKey, strSN);
            PlayerPrefsStorage.SaveData(strItemSaveKey, strItem);
            eventGiftSNandItem.DoSomething(new string[] { strSN, strItem });
            eventGift.DoSomething(true);
        }

        public void getTimeAndSN()
        {
            StartCoroutine(waitUntilGetTimeData());
        }
    }
}
