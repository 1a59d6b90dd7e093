/*
 * Makes the object breathe by lerping its uniform scale between 1 and 0.8, with each half taking
 * BreathTime seconds.
 */
using UnityEngine;
namespace SpaceFarm
{
    public class MissionBubbleBreath : MonoBehaviour
    {
        public float BreathTime;
        float timer;
        /// <summary>
        /// Starts false, so the first half shrinks from full size.
        /// </summary>
        bool toBig;

        // Update is called once per frame
        void Update()
        {
            timer += Time.deltaTime / BreathTime;
            // Clamping to 1 lets the equality checks flip the direction.
            timer = Mathf.Min(timer, 1);
            if (toBig)
            {
                transform.localScale = Vector3.Lerp(Vector3.one * 0.8f, Vector3.one, timer);
                if (timer == 1)
                {
                    timer = 0;
                    toBig = false;
                }
            }
            else
            {
                transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.8f, timer);
                if (timer == 1)
                {
                    timer = 0;
                    toBig = true;
                }
            }
        }
    }
}
