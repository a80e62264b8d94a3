/*
 * Fetches a two-day forecast from a weather feed and speaks it. Get_Weather reads the saved zip
 * code and builds the feed URL. It deserializes the XML reply into the Data, CurrentCondition and
 * Weather classes, then copies the values into public fields and per-day arrays. Today and
 * Tomorrow each call Get_Weather first, then read the saved scale and style and speak from those
 * fields, with array index 0 as today and index 1 as tomorrow. The XML classes only map element
 * names to properties; an element absent from the reply leaves its property at the default.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace ORIS2
{

    /// <summary>
    /// Root of the reply. Because of XmlRoot, the outermost element must be named data for
    /// Deserialize to accept the document.
    /// </summary>
    [XmlRoot("data")]
    public class Data
    {
        [XmlElement("request")]
        public Request request = new Request();
        [XmlElement("current_condition")]
        public CurrentCondition current_condition = new CurrentCondition();
        [XmlElement("weather")]
        public List<Weather> weather = new List<Weather>();

    } // class Data

    /// <summary>
    /// Holds the type and query elements of the reply; both read as empty strings when absent.
    /// </summary>
    public class Request
    {
        private string _type = "";
        private string _query = "";

        [XmlElement("type")]
        public string Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }
        [XmlElement("query")]
        public string Query
        {
            get
            {
                return _query;
            }
            set
            {
                _query = value;
            }
        }
    } // class Request

    /// <summary>
    /// Current observation. Property names differ from the XML names, and the XmlElement attribute
    /// on each property sets the element it binds to. Renaming a property keeps the mapping, but
    /// changing the attribute text breaks it.
    /// </summary>
    public class CurrentCondition
    {

        /// <summary>
        /// Strings default to empty and numbers to zero when their element is missing from the
        /// reply.
        /// </summary>
        private string _observation_time = "";
        private int _temp_c;
        private int _weather_code;
        private string _weather_icon_url = "";
        private string _weather_desc = "";
        private int _wind_speed_mph;
        private int _wind_speed_kmph;
        private int _wind_dir_degree;
        private string _wind_dir_16_point = "";
        private float precip_mm;
        private int _humidity;
        private int _visibility;
        private int _pressure_mb;
        private int _cloud_cover;

        [XmlElement("observation_time")]
        public string ObservationTime
        {
            get
            {
                return _observation_time;
            }
            set
            {
                _observation_time = value;
            }
        }

        /// <summary>
        /// Only Celsius is read from the reply; weather.Get_Weather derives Fahrenheit from it.
        /// </summary>
        [XmlElement("temp_C")]
        public int TemperatureC
        {
            get
            {
                return _temp_c;
            }
            set
            {
                _temp_c = value;
            }
        }

        [XmlElement("weatherCode")]
        public int WeatherCode
        {
            get
            {
                return _weather_code;
            }
            set
            {
                _weather_code = value;
            }
        }

        [XmlElement("weatherIconUrl")]
        public string WeatherIconUrl
        {
            get
            {
                return _weather_icon_url;
            }
            set
            {
                _weather_icon_url = value;
            }
        }

        [XmlElement("weatherDesc")]
        public string WeatherDescription
        {
            get
            {
                return _weather_desc;
            }
            set
            {
                _weather_desc = value;
            }
        }

        [XmlElement("windspeedMiles")]
        public int WindSpeedInMilesPerHour
        {
            get
            {
                return _wind_speed_mph;
            }
            set
            {
                _wind_speed_mph = value;
            }
        }

        [XmlElement("windspeedKmph")]
        public int WindSpeedInKilometerPerHour
        {
            get
            {
                return _wind_speed_kmph;
            }
            set
            {
                _wind_speed_kmph = value;
            }
        }

        [XmlElement("winddirDegree")]
        public int WindDirectionInDegree
        {
            get
            {
                return _wind_dir_degree;
            }
            set
            {
                _wind_dir_degree = value;
            }
        }

        [XmlElement("winddir16Point")]
        public string WindDirectionIn16PointCompass
        {
            get
            {
                return _wind_dir_16_point;
            }
            set
            {
                _wind_dir_16_point = value;
            }
        }

        /// <summary>
        /// The only float member, so a fractional value such as 0.5 parses here where the int
        /// members would throw.
        /// </summary>
        [XmlElement("precipMM")]
        public float PrecipitationInMillimeter
        {
            get
            {
                return precip_mm;
            }
            set
            {
                precip_mm = value;
            }
        }

        [XmlElement("humidity")]
        public int HumidityInPercentage
        {
            get
            {
                return _humidity;
            }
            set
            {
                _humidity = value;
            }
        }
        [XmlElement("visibility")]
        public int Visibility
        {
            get
            {
                return _visibility;
            }
            set
            {
                _visibility = value;
            }
        }
        [XmlElement("pressure")]
        public int PressureInMillibar
        {
            get
            {
                return _pressure_mb;
            }
            set
            {
                _pressure_mb = value;
            }
        }

        [XmlElement("cloudcover")]
        public int CloudCoverInPercentage
        {
            get
            {
                return _cloud_cover;
            }
            set
            {
                _cloud_cover = value;
            }
        }
    } // class CurrentCondition

    /// <summary>
    /// One forecast day. Unlike CurrentCondition, it carries both Celsius and Fahrenheit bounds,
    /// and its wind direction binds to winddirection rather than winddir16Point.
    /// </summary>
    public class Weather
    {

        /// <summary>
        /// A missing date element leaves DateTime.MinValue, which Get_Weather would then turn into
        /// text like any other date.
        /// </summary>
        private DateTime _date = DateTime.MinValue;
        private int _max_temp_c;
        private int _max_temp_f;
        private int _min_temp_c;
        private int _min_temp_f;
        private int _wind_speed_miles;
        private int _wind_speed_kmph;
        private string _wind_direction = "";
        private int _weather_code;
        private string _weather_icon_url = "";
        private string _weather_desc = "";

        [XmlElement("date")]
        public DateTime Date
        {
            get
            {
                return _date;
            }
            set
            {
                _date = value;
            }
        }

        [XmlElement("tempMaxC")]
        public int MaximumTemperatureC
        {
            get
            {
                return _max_temp_c;
            }
            set
            {
                _max_temp_c = value;
            }
        }

        [XmlElement("tempMaxF")]
        public int MaximumTemperatureF
        {
            get
            {
                return _max_temp_f;
            }
            set
            {
                _max_temp_f = value;
            }
        }

        [XmlElement("tempMinC")]
        public int MinimumTemperatureC
        {
            get
            {
                return _min_temp_c;
            }
            set
            {
                _min_temp_c = value;
            }
        }

        [XmlElement("tempMinF")]
        public int MinimumTemperatureF
        {
            get
            {
                return _min_temp_f;
            }
            set
            {
                _min_temp_f = value;
            }
        }

        [XmlElement("windspeedMiles")]
        public int WindSpeedInMilesPerHour
        {
            get
            {
                return _wind_speed_miles;
            }
            set
            {
                _wind_speed_miles = value;
            }
        }

        [XmlElement("windspeedKmph")]
        public int WindSpeedInKilometerPerHour
        {
            get
            {
                return _wind_speed_kmph;
            }
            set
            {
                _wind_speed_kmph = value;
            }
        }

        [XmlElement("winddirection")]
        public string WindDirectionIn16PointCompass
        {
            get
            {
                return _wind_direction;
            }
            set
            {
                _wind_direction = value;
            }
        }

        [XmlElement("weatherCode")]
        public int WeatherCode
        {
            get
            {
                return _weather_code;
            }
            set
            {
                _weather_code = value;
            }
        }

        [XmlElement("weatherIconUrl")]
        public string WeatherIconUrl
        {
            get
            {
                return _weather_icon_url;
            }
            set
            {
                _weather_icon_url = value;
            }
        }

        [XmlElement("weatherDesc")]
        public string WeatherDescription
        {
            get
            {
                return _weather_desc;
            }
            set
            {
                _weather_desc = value;
            }
        }
    } // class Weather

    /// <summary>
    /// Fetches and speaks the forecast; it differs from Weather, the per-day XML record, by case
    /// alone.
    /// </summary>
    public class weather
    {
        /// <summary>
        /// The key is appended to every request URL built from the feed address below.
        /// </summary>
        private static string API_KEY = "YOUR_API_KEY";
        private static string Weather_Feed_Url = "http://free.worldweatheronline.com/feed/weather.ashx";
        /// <summary>
        /// Static, so every instance shares these, and they hold whatever the last Get_Weather call
        /// wrote.
        /// </summary>
        private static string zipcode;
        private static int days;
        private string url;

        /// <summary>
        /// Per-day arrays, replaced on each Get_Weather call; index 0 is today and index 1 is
        /// tomorrow.
        /// </summary>
        public string[] Date;
        public int[] MaxTempF;
        public int[] MinTempF;
        public int[] MaxTempC;
        public int[] MinTempC;
        public string[] WeatherDescription;
        public int[] WindSpeedInMilesPerHour;
        public int[] WindSpeedInKilometerPerHour;

        /// <summary>
        /// Humidity, wind and visibility are kept as text for speaking, and Fahrenheit as a double.
        /// </summary>
        public double CurrentTempF;
        public int CurrentTempC;
        public string CurrentWeatherDescription;
        public string CurrentHumidityInPercentage;
        public string CurrentWindSpeedInMilesPerHour;
        public string CurrentWindSpeedInKilometerPerHour;
        public string CurrentVisibility;
        public string Simple;
        public string Complex;

        /// <summary>
        /// X is the write index for the day arrays. Each fetch starts it again at 0.
        /// </summary>
        private int X;

        /// <summary>
        /// Last deserialized reply, kept after the call.
        /// </summary>
        Data d;

        /// <summary>
        /// The arrays are replaced before the request. If the request throws, they are left new and
        /// empty while the current fields keep their earlier values; a null result has the same
        /// effect.
        /// </summary>
        public void Get_Weather()
        {
            DataControl ctrl = new DataControl();
            DataStorage data = ctrl.LoadData();

            string ZipCode = data.weather_zipCode;

            // The same count sizes the arrays and is sent as num_of_days, so for a reply that
            // honours it the loop below writes indexes 0 and 1.
            int Days = 2;

            Date = new string[Days];
            MaxTempF = new int[Days];
            MinTempF = new int[Days];
            MaxTempC = new int[Days];
            MinTempC = new int[Days];
            WeatherDescription = new string[Days];
            WindSpeedInMilesPerHour = new int[Days];
            WindSpeedInKilometerPerHour = new int[Days];

            zipcode = ZipCode;
            days = Days;
            // For zip code 12345 the query is q=12345&num_of_days=2&format=xml&key= followed by
            // the key, with the zip code added as stored.
            url = Weather_Feed_Url + "?" + "q=" + zipcode + "&num_of_days=" + days + "&format=xml" + "&key=" + API_KEY;
            d = weather.ProcessXMLRequestAndExtractData(url);
            if (d != null)
            {
                CurrentCondition c = d.current_condition;
                // 9.0 makes the division floating point; in integer arithmetic 9 / 5 would give 1.
                // For 21 °C this gives 21 × 1.8 + 32 = 69.8.
                CurrentTempF = (c.TemperatureC * 9.0 / 5) + 32;
                CurrentTempC = c.TemperatureC;
                CurrentWeatherDescription = c.WeatherDescription;
                CurrentHumidityInPercentage = c.HumidityInPercentage.ToString();
                CurrentWindSpeedInMilesPerHour = c.WindSpeedInMilesPerHour.ToString();
                CurrentWindSpeedInKilometerPerHour = c.WindSpeedInKilometerPerHour.ToString();
                CurrentVisibility = c.Visibility.ToString();
                X = 0;
                foreach (Weather t in d.weather)
                {
                    // DateTime.ToString() uses the current culture's general format, so the stored
                    // text includes a time part as well as the date.
                    Date[X] = t.Date.ToString();
                    MaxTempF[X] = t.MaximumTemperatureF;
                    MinTempF[X] = t.MinimumTemperatureF;
                    MaxTempC[X] = t.MaximumTemperatureC;
                    MinTempC[X] = t.MinimumTemperatureC;
                    WeatherDescription[X] = t.WeatherDescription;
                    WindSpeedInMilesPerHour[X] = t.WindSpeedInMilesPerHour;
                    WindSpeedInKilometerPerHour[X] = t.WindSpeedInKilometerPerHour;
                    X++;
                }
            }
        }

        /// <summary>
        /// Fetches first, so every call makes a network request. A saved scale other than F or C
        /// speaks nothing.
        /// </summary>
        public void Today()
        {
            Get_Weather();
            WeatherStyle style;
            DataControl ctrl = new DataControl();
            DataStorage data = ctrl.LoadData();
            WeatherScale scale = data.weather_scale;
            style = data.weather_style;
            switch (scale)
            {
                case WeatherScale.F:

                    // The simple style gets the short form. Any other style gets the complex form.
                    if (style == WeatherStyle.simple) //Simple
                    {
                        // CurrentTempF is a double, so 69.8 is spoken with its decimal; the
                        // Celsius branch speaks an integer.
                        SpeechSynthesis.Speak("The temperature is " + CurrentTempF + " degrees Fahrenheit." + " The current weather condition is " + CurrentWeatherDescription + ".");
                    }
                    else // Complex
                    {
                        // The complex form adds index 0's high and low, the humidity and the wind
                        // speed in miles per hour.
                        SpeechSynthesis.Speak("The temperature is " + CurrentTempF + " degrees Fahrenheit, with a high of " + MaxTempF[0] + " , and a low of " + MinTempF[0] + " , " + "The current Weather condition is " + CurrentWeatherDescription +
                                              ", The Current Humidity is " + CurrentHumidityInPercentage + " percent, The current winddd speed is " + CurrentWindSpeedInMilesPerHour + " miles per hour.");
                    }
                    break;

                case WeatherScale.C:

                    if (style == WeatherStyle.simple) // Simple
                    {
                        SpeechSynthesis.Speak("The current temperature is " + CurrentTempC + " degrees Celsius." + " The current weather condition is " + CurrentWeatherDescription + ".");
                    }
                    else // Complex
                    {
                        // The Celsius complex form gives the wind in kilometres per hour, matching
                        // the scale.
                        SpeechSynthesis.Speak("The Current temperature is " + CurrentTempC + " degrees Celsius, with a high of " + MaxTempC[0] + " , and a low of " + MinTempC[0] + " , " + "The current Weather condition is " + CurrentWeatherDescription +
                                              ", The Current Humidity is " + CurrentHumidityInPercentage + " percent, The current winddd speed is " + CurrentWindSpeedInKilometerPerHour + " Kilometers per hour .");
                    }
                    break;
            }
        }

        /// <summary>
        /// Speaks tomorrow's high, low and description from array index 1, in the saved scale.
        /// </summary>
        public void Tomorrow()
        {
            Get_Weather();
            DataControl ctrl = new DataControl();
            DataStorage data = ctrl.LoadData();
            WeatherScale scale = data.weather_scale;
            WeatherStyle style = data.weather_style;
            switch (scale)
            {
                case WeatherScale.F:
                    // Tomorrow's Fahrenheit bounds come straight from the reply's tempMaxF and
                    // tempMinF, not converted from Celsius.
                    SpeechSynthesis.Speak("The temperature for tomorrow will be a high of " + MaxTempF[1] + " degrees Fahrenheit, and a low of " + MinTempF[1] + ". The weather condition for tomorrow is " + WeatherDescription[1] + ".");
                    break;

                case WeatherScale.C:
                    SpeechSynthesis.Speak("The temperature for tomorrow will be high of " + MaxTempC[1] + " degrees Celsius , and a low of " + MinTempC[1] + ". The weather condition for tomorrow is " + WeatherDescription[1] + ".");
                    break;
            }

        }

        /// <summary>
        /// This makes a blocking network request on the calling thread. Network, HTTP or XML errors
        /// propagate to the caller, and the reader is closed either way.
        /// </summary>
        private static Data ProcessXMLRequestAndExtractData(string url)
        {
            // The serializer is built for Data, so the reply is matched against its XmlRoot and
            // XmlElement names; elements with no mapping are skipped.
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(Data));
            // XmlReader.Create with a URL string fetches the document itself over HTTP.
            using (XmlReader xmlReader = XmlReader.Create(url))
            {
                return (Data)xmlSerializer.Deserialize(xmlReader);
            }
        }
    } // class weather
}
