/*
 * Plays a short sprite animation at a point that jumps to a new random spot near its start
 * position each time the animation ends. Start records the centre and picks the first spot and
 * speed. Update advances a timer by the game's own DeltaTime and chooses the frame from it. Once
 * the frames run out, the animation restarts with a fresh spot and speed.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SpaceFarm
{
    public class RainPoint : MonoBehaviour
    {
        public SpriteRenderer RainPointRenderer;
        public List<Sprite> RainAnim;
        private float animTimer;
        private Vector3 CenterPos;
        private int FrameSpeed;

        public float OffsetSize;

        private void Start()
        {
            CenterPos = transform.position;
            // Random.Range with ints excludes the upper end, so this gives 10 to 19 frames per
            // second, and later loops get 12 to 25.
            FrameSpeed = Random.Range(10, 20);
            float offsetX = Random.Range(0f, OffsetSize);
            // |offsetX| + |offsetY| always equals OffsetSize, so spots lie on a diamond around the
            // centre. With OffsetSize 1 and offsetX 0.3, the spot is one of (±0.3, ±0.7).
            float offsetY = OffsetSize - offsetX;
            // Random.Range(0, 2) returns 0 or 1, so each sign flips half the time.
            if (Random.Range(0, 2) == 0)
            {
                offsetX = -offsetX;
            }

            if (Random.Range(0, 2) == 0)
            {
                offsetY = -offsetY;
            }

            transform.position = CenterPos + new Vector3(offsetX, offsetY, 0f);
        }

        private void Update()
        {
            animTimer += GameManager.Instance.DeltaTime;
            // With FrameSpeed 15 and 4 frames, timer 0.2 gives frame 3, while timer 0.27 gives 4,
            // which starts a new loop.
            var loopTime = Mathf.FloorToInt(animTimer * FrameSpeed);
            if (loopTime < RainAnim.Count)
            {
                RainPointRenderer.sprite = RainAnim[loopTime];
            }
            else
            {
                FrameSpeed = Random.Range(12, 26);
                float offsetX = Random.Range(0f, OffsetSize);
                float offsetY = OffsetSize - offsetX;
                if (Random.Range(0, 2) == 0)
                {
                    offsetX = -offsetX;
                }

                if (Random.Range(0, 2) == 0)
                {
                    offsetY = -offsetY;
                }

                transform.position = CenterPos + new Vector3(offsetX, offsetY, 0f);
                animTimer = 0;
                // RainAnim needs at least one sprite.
                RainPointRenderer.sprite = RainAnim[0];
            }
        }
    }
}
