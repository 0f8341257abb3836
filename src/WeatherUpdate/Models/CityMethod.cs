namespace WeatherUpdate.Models
{
    /// <summary> 查詢天氣的城市; WeatherService 以名稱送出 (city) </summary>
    public enum CityMethod
    {
        Taipei,
        NewTaipei,
        Taoyuan,
        Taichung,
        Tainan,
        Kaohsiung,
    }
}
