/*
 * Drives a three-digit counter from 0 to 999 that the player sets with increase, decrease and
 * reset buttons. Every change goes through SetValue, which clamps the value and redraws the three
 * NumberFlipper digits through RefreshFlippers, but only while no flipper is still animating.
 * Holding increase or decrease repeats the step: Update adds time to pressedTimer while a button
 * is held, and SetValue sets it back to zero after each step. Releasing the reset button waits one
 * second and then sets the value to zero. Each button plays a sound and dips down while pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Quavelia.PostPoners.Interactables
{
    public class CashRegister : MonoBehaviour
    {
        [SerializeField]
        private NumberFlipper OnesFlipper;

        [SerializeField]
        private NumberFlipper TensFlipper;

        [SerializeField]
        private NumberFlipper HundredsFlipper;

        [SerializeField]
        private ColliderButton DecreaseButton;

        [SerializeField]
        private ColliderButton IncreaseButton;

        [SerializeField]
        private ColliderButton ResetButton;

        [SerializeField]
        private AudioSource audioSource;
        [SerializeField]
        private AudioClip pressSound;
        [SerializeField]
        private AudioClip unpressSound;
        [SerializeField]
        private AudioClip acceptSound;

        [SerializeField]
        private int currentValue;

        public int CurrentValue { get { return currentValue; } }

        /// <summary>
        /// Seconds a plus or minus button has been held since the last step; it measures the time
        /// toward the next repeat.
        /// </summary>
        private float pressedTimer;

        /// <summary>
        /// World y of the buttons at rest, read from the decrease button in Start and used as the
        /// rest height of all three buttons.
        /// </summary>
        private float buttonStartValue;

        private void setFlipper(char digit, NumberFlipper flipper)
        {
            // Any character that is not a digit blanks the flipper; RefreshFlippers passes 'c' for
            // unused leading places.
            if (digit == '0')
                flipper.SetZero();
            else if (digit == '1')
                flipper.SetOne();
            else if (digit == '2')
                flipper.SetTwo();
            else if (digit == '3')
                flipper.SetThree();
            else if (digit == '4')
                flipper.SetFour();
            else if (digit == '5')
                flipper.SetFive();
            else if (digit == '6')
                flipper.SetSix();
            else if (digit == '7')
                flipper.SetSeven();
            else if (digit == '8')
                flipper.SetEight();
            else if (digit == '9')
                flipper.SetNine();
            else
                flipper.SetEmpty();
        }

        public void RefreshFlippers()
        {
            string textVal = currentValue.ToString();
            // Digits fill from the right and leading places stay blank, so 7 shows as blank,
            // blank, 7 and 42 as blank, 4, 2.
            if (textVal.Length == 1)
            {
                setFlipper(textVal[0], OnesFlipper);
                setFlipper('c', TensFlipper);
                setFlipper('c', HundredsFlipper);
            }
            else if (textVal.Length == 2)
            {
                string substring = textVal.Substring(textVal.Length - 2, 2);
                setFlipper(substring[1], OnesFlipper);
                setFlipper(substring[0], TensFlipper);
                setFlipper('c', HundredsFlipper);
            }
            else
            {
                string substring = textVal.Substring(textVal.Length - 3, 3);
                setFlipper(substring[2], OnesFlipper);
                setFlipper(substring[1], TensFlipper);
                setFlipper(substring[0], HundredsFlipper);
            }
        }

        public void SetValue(int newVal)
        {
            // A change asked for while any digit is still flipping is dropped, but the repeat
            // timer is reset either way.
            if (!OnesFlipper.animRunning && !TensFlipper.animRunning && !HundredsFlipper.animRunning)
            {
                currentValue = Mathf.Clamp(newVal, 0, 999);
                RefreshFlippers();
            }
            pressedTimer = 0;
        }

        public void IncrementValue()
        {
            SetValue(currentValue + 1);
        }

        public void DecrementValue()
        {
            SetValue(currentValue - 1);
        }

        private void AskMoney()
        {
            if (CurrentValue == 0)
                return;

            var seq = DOTween.Sequence();
            seq.AppendInterval(1.0f);
            // Runs one second later; if a flipper is animating at that moment, SetValue leaves the
            // value as it is.
            seq.OnComplete(() => SetValue(0));
        }

        private float repeatedPressTime = 0.4f;

        // Start is called before the first frame update
        void Start()
        {
            buttonStartValue = DecreaseButton.transform.position.y;
            // These listeners are added before the value listeners, so a press plays its sound and
            // starts the dip before the count changes.
            AnimateButtonPress(DecreaseButton);
            AnimateButtonPress(IncreaseButton);
            AnimateButtonPress(ResetButton);
            DecreaseButton.onPress.AddListener(DecrementValue);
            IncreaseButton.onPress.AddListener(IncrementValue);
            ResetButton.onClick.AddListener(AskMoney);
            RefreshFlippers();
        }

        private void AnimateButtonPress(ColliderButton button)
        {
            button.onPress.AddListener(delegate
            {
                audioSource.PlayOneShot(pressSound);
                // Moves down 0.075 units over 0.1 seconds; the onClick tween brings it back to
                // buttonStartValue on release.
                button.transform.DOMoveY(buttonStartValue - 0.075f, 0.1f);
            });
            button.onClick.AddListener(delegate
            {
                audioSource.PlayOneShot(unpressSound);
                button.transform.DOMoveY(buttonStartValue, 0.1f);
            });
        }

        // Update is called once per frame
        void Update()
        {
            if (DecreaseButton.Pressing || IncreaseButton.Pressing)
            {
                pressedTimer += Time.deltaTime;
            }
            else
            {
                pressedTimer = 0;
            }
            // Example: holding increase at 5 steps to 6 on press, then to 7 once more than 0.4
            // seconds have passed, and on every further 0.4 seconds while held.
            if (pressedTimer > repeatedPressTime)
            {
                if (DecreaseButton.Pressing)
                    DecrementValue();
                if (IncreaseButton.Pressing)
                    IncrementValue();
            }
        }
    }
}
