/*
 * Star marker on an end-screen slider that lights once the slider value reaches its ratio
 * threshold.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.SoltaRix.gang
{
    /// <summary>
    /// 结束界面进度条(SliderStars)上的小星星
    /// </summary>
    public class SliderStar : MonoBehaviour
    {
        private Toggle mToggle;
        public float xAxis;
        public float xAxisRatio;

        void Start()
        {
            mToggle = GetComponent<Toggle>();
        }

        public void LightStar()
        {
            mToggle.isOn = true;
        }

        /// <summary>
        /// Lit at or above xAxisRatio, so with a ratio of 0.5 a value of 0.5 lights it and 0.4
        /// clears it; Start must have run first.
        /// </summary>
        public void CheckToggle(float sliderValue)
        {
            if (sliderValue >= xAxisRatio)
            {
                LightStar();
            }
            else
            {
                mToggle.isOn = false;
            }
        }
    }
}
