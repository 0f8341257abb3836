/// <summary> 天氣; 數值是天氣遮罩的位元位置 (FungusManager.checkWeather: 1 &lt;&lt; 數值) </summary>
public enum WeatherType
{
    無 = 0,
}
