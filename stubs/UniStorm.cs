// Replacement for the UniStorm weather and time-of-day asset (namespace UniStorm): a clock that runs while TimeFlow is enabled, and the manager calls for time and volumes; no sky, weather or sound.
using UnityEngine;

namespace UniStorm
{
    // The clock advances by MinutesPerSecond game minutes per second of Time.deltaTime while TimeFlow is
    // Enabled (default 1.2, a 24-hour day in 20 minutes), wrapping at midnight. Hour and Minute may also
    // be written directly. Time of day: Morning 6-7, Day 8-15, Evening 16-17, Night 18-5.
    public class UniStormSystem : MonoBehaviour
    {
        public enum EnableFeature { Enabled, Disabled }
        public enum CurrentTimeOfDayEnum { Morning, Day, Evening, Night }

        public static UniStormSystem Instance;

        public EnableFeature TimeFlow = EnableFeature.Enabled;
        public int StartingHour = 6;
        public int StartingMinute = 0;
        public float MinutesPerSecond = 1.2f;
        public int Hour;
        public int Minute;
        public CurrentTimeOfDayEnum CurrentTimeOfDay;

        float minuteOfDay;
        int shownHour = -1, shownMinute = -1;

        void Awake()
        {
            Instance = this;
            SetTime(StartingHour, StartingMinute);
            // The manager comes with the system, so UniStormManager.Instance is there whenever Instance is.
            if (GetComponent<UniStormManager>() == null) gameObject.AddComponent<UniStormManager>();
        }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        void Update()
        {
            if (Hour != shownHour || Minute != shownMinute) SetTime(Hour, Minute);
            if (TimeFlow != EnableFeature.Enabled) return;
            minuteOfDay = (minuteOfDay + Time.deltaTime * MinutesPerSecond) % 1440f;
            Show();
        }

        public void SetTime(int hour, int minute)
        {
            minuteOfDay = ((hour * 60 + minute) % 1440 + 1440) % 1440;
            Show();
        }

        void Show()
        {
            int total = Mathf.FloorToInt(minuteOfDay) % 1440;
            Hour = shownHour = total / 60;
            Minute = shownMinute = total % 60;
            CurrentTimeOfDay = Hour >= 6 && Hour <= 7 ? CurrentTimeOfDayEnum.Morning
                : Hour >= 8 && Hour <= 15 ? CurrentTimeOfDayEnum.Day
                : Hour >= 16 && Hour <= 17 ? CurrentTimeOfDayEnum.Evening
                : CurrentTimeOfDayEnum.Night;
        }
    }

    // Calls into the system; the volumes are only kept (stand-in: readable for tests).
    public class UniStormManager : MonoBehaviour
    {
        public static UniStormManager Instance;

        public float MusicVolume { get; private set; } = 1f;
        public float AmbienceVolume { get; private set; } = 1f;
        public float WeatherVolume { get; private set; } = 1f;

        void Awake() { Instance = this; }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        public void SetTime(int Hour, int Minute)
        {
            UniStormSystem system = GetComponent<UniStormSystem>();
            if (system == null) system = UniStormSystem.Instance;
            if (system != null) system.SetTime(Hour, Minute);
        }

        public void SetMusicVolume(float Volume) => MusicVolume = Volume;
        public void SetAmbienceVolume(float Volume) => AmbienceVolume = Volume;
        public void SetWeatherVolume(float Volume) => WeatherVolume = Volume;
    }
}
