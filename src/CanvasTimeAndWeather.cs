/*
 * Holds the in-game clock, shows it as date and time text, classifies the hour into a TimeSlot and
 * broadcasts both. Every change goes through loadDateAndTime: the DateTimeNow setter,
 * addTimeMinutes, addTimeHours, settingTime and doStart. loadDateAndTime refreshes the texts and
 * fires eventDateTimeNow, then eventTimeSlotNow.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CanvasTimeAndWeather : MonoBehaviour
{
    public Text textDate;
    public Text textTime;
    public Text texWeather;
    public Text textTemperature;

    private DateTime dateTimeNow = new DateTime(2018, 10, 08, 7, 0, 0);
    private TimeSlot timeSlotNow = TimeSlot.Error;

    public EventSenderT<DateTime> eventDateTimeNow = new EventSenderT<DateTime>();
    public EventSenderT<TimeSlot> eventTimeSlotNow = new EventSenderT<TimeSlot>();
    public DateTime DateTimeNow
    {
        get
        {
            return dateTimeNow;
        }

        set
        {
            dateTimeNow = value;
            loadDateAndTime();
        }
    }

    /// <summary>
    /// Setting TimeSlotNow directly fires no event. The next loadDateAndTime recomputes the slot
    /// from the hour.
    /// </summary>
    public TimeSlot TimeSlotNow { get => timeSlotNow; set => timeSlotNow = value; }

    public void doStart()
    {
        loadDateAndTime();
    }



    private void loadDateAndTime()
    {
        textDate.text = string.Format("{0} 星期{1}", StaticFunctionEvbetec.convertDateToStringZhTw(dateTimeNow), StaticFunctionEvbetec.convertDayOfWeekToStringZhTw(dateTimeNow));
        textTime.text = string.Format("{0}:{1}", dateTimeNow.Hour.ToString("00"), dateTimeNow.Minute.ToString("00"));
        // The slot is reset first and rebuilt from the hour alone. The Night test uses || to wrap
        // past midnight, so hours 20–23 and 0–4 both land there.
        timeSlotNow = TimeSlot.Error;
        if (5 <= dateTimeNow.Hour && dateTimeNow.Hour <= 10) // 上午 5:00~10:59
        {
            timeSlotNow = TimeSlot.Morning;
        }
        else if (11 <= dateTimeNow.Hour && dateTimeNow.Hour <= 16 )// 下午 11:00~16:59
        {
            timeSlotNow = TimeSlot.Noon;
        }
        else if (17 <= dateTimeNow.Hour && dateTimeNow.Hour <= 19) // 傍晚 17:00~19:59
        {
            timeSlotNow = TimeSlot.Evening;
        }
        else if (20 <= dateTimeNow.Hour || dateTimeNow.Hour <= 4) // 夜晚 20:00~04:59
        {
            timeSlotNow = TimeSlot.Night;
        }
        else
        {
            return;
        }
        eventDateTimeNow.DoSomething(dateTimeNow);
        eventTimeSlotNow.DoSomething(timeSlotNow);
    }

    public void addTimeMinutes(float i_fAdd)
    {
        // Amounts smaller than 0.01 in magnitude are ignored. Fractional and negative amounts pass
        // through, and crossing midnight moves the date: 23:30 plus 45 gives 00:15 on the next
        // day, in the Night slot.
        if (-0.01f < i_fAdd && i_fAdd < 0.01f)
        {
            return;
        }
        dateTimeNow = dateTimeNow.AddMinutes(i_fAdd);
        loadDateAndTime();
    }

    public void addTimeHours(float i_fAdd)
    {
        if (-0.01f < i_fAdd && i_fAdd < 0.01f)
        {
            return;
        }
        dateTimeNow = dateTimeNow.AddHours(i_fAdd);
        loadDateAndTime();
    }

    public void settingTime(int i_iHour, int i_iMinute)
    {
        // Out-of-range values return without any change. A valid call keeps the date and zeroes
        // the seconds.
        if (i_iHour > 23 || i_iHour < 0)
        {
            return;
        }
        if (i_iMinute > 59 || i_iMinute < 0)
        {
            return;
        }
        dateTimeNow = new DateTime(dateTimeNow.Year, dateTimeNow.Month, dateTimeNow.Day, i_iHour, i_iMinute, 0);
        loadDateAndTime();
    }
}
