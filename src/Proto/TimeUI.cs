/*
 * Drives an analogue and a digital clock from the shared game time, with a fixed hand marking
 * closing time.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Quavelia.PostPoners.Proto
{
    public class TimeUI : MonoBehaviour
    {
        public Transform minuteArm;
        public Transform hourArm;
        public Transform hourArmPreview;

        public Transform closingHourArm;
        public Transform closingHourPreview;
        public TextMeshProUGUI digi;

        public GameState state;

        float startHour;

        // Start is called before the first frame update
        void Start()
        {
            // day % 7 of 1 or 2 uses the weekend start, e.g. days 8 and 9.
            startHour = state.day % 7 != 0 && state.day % 7 <= 2 ? Schedule.weekendStart : Schedule.weekStart;
            var closingHour = state.DayLength + startHour;
            // Angles run clockwise at 360 degrees per 12 hours; for example, closing at 17 gives
            // -510, the same as 5 o'clock.
            closingHourArm.rotation = closingHourPreview.rotation = Quaternion.Euler(0, 0, (closingHour / 12) * -360);
        }

        // Update is called once per frame
        void Update()
        {
            // With hourLength 60 and time 90, the minute is 30 and the text reads one hour past
            // the start; the digital hour does not wrap past 12.
            var currentHour = startHour + state.time / state.hourLength;
            var minutes = state.time % state.hourLength;
            minuteArm.rotation = Quaternion.Euler(0, 0, (minutes / 60) * -360);
            hourArm.rotation = hourArmPreview.rotation = Quaternion.Euler(0, 0, (currentHour / 12) * -360);
            digi.text = string.Format("{0}:{1:00}", Mathf.FloorToInt(currentHour), Mathf.FloorToInt(minutes));
        }
    }
}
