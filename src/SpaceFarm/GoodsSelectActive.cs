/*
 * Pulses the object's uniform scale back and forth between SmallAndBig.x and SmallAndBig.y,
 * starting by growing.
 */
using UnityEngine;

namespace SpaceFarm
{
    public class GoodsSelectActive : MonoBehaviour
    {
        float timer;
        SelectActiveState state;
        /// <summary>
        /// Each grow or shrink lasts 1 / Speed seconds; Speed 2 gives half a second per leg.
        /// </summary>
        public float Speed;
        /// <summary>
        /// x is the small scale and y the big one.
        /// </summary>
        public Vector2 SmallAndBig;
        // Start is called before the first frame update
        void Start()
        {
            timer = 0;
            state = SelectActiveState.ToBig;
        }

        // Update is called once per frame
        void Update()
        {
            timer += Time.deltaTime * Speed;
            // Clamping makes the timer reach exactly 1, which triggers the direction switch below.
            timer = Mathf.Min(timer, 1);
            switch (state)
            {
                case SelectActiveState.ToBig:
                    transform.localScale = Vector3.Lerp(Vector3.one * SmallAndBig.x, Vector3.one * SmallAndBig.y, timer);
                    if (timer == 1)
                    {
                        // Resetting timer restarts the lerp, so the shrink begins at the big
                        // scale.
                        state = SelectActiveState.ToSmall;
                        timer = 0;
                    }
                    break;
                case SelectActiveState.ToSmall:
                    transform.localScale = Vector3.Lerp(Vector3.one * SmallAndBig.y, Vector3.one * SmallAndBig.x, timer);
                    if (timer == 1)
                    {
                        state = SelectActiveState.ToBig;
                        timer = 0;
                    }
                    break;
                default:
                    break;
            }

        }
    }
}
