/*
 * Declares the shared enumerations, each with explicit values counted from zero, and one
 * parameterless delegate type. Alert passes musicStatus.pause to its changeMusicStatus subscribers
 * when a file-path alert is dismissed.
 */
namespace ORIS2
{
    public enum EmailService
    {
        Gmail = 0,
        Aol = 1
    }

    public delegate void TwitterConnectedHandler();

    public enum WeatherDay
    {
        Today = 0,
        Tomorrow = 1
    }

    public enum WeatherScale
    {
        F = 0,
        C = 1
    }

    public enum WeatherStyle
    {
        simple = 0,
        complex = 1
    }

    public enum alarmType
    {
        X10 = 0,
        Music = 1,
        Text = 2
    }

    public enum musicStatus
    {
        play = 0,
        pause = 1
    }

    public enum searchEngine
    {
        Bing = 0,
        Google = 1,
        YouTube = 2,
        MetaCafe = 3,
        Amazon = 4,
        Ebay = 5
    }

    public enum searchType
    {
        Web = 0,
        Video = 1,
        Product = 2
    }
}
