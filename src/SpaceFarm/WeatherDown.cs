/*
 * Loops a sprite animation at FramePerSec, timed by the game's own DeltaTime.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SpaceFarm
{
    public class WeatherDown : MonoBehaviour
    {
        public SpriteRenderer RainDownRenderer;
        public float FramePerSec;
        public List<Sprite> WeatherAnim;
        private float animTimer;

        private void Update()
        {
            animTimer += GameManager.Instance.DeltaTime;
            // With FramePerSec 10 and 5 sprites, the loop restarts every 0.5 seconds of game time,
            // and WeatherAnim needs at least one sprite.
            var loopTime = Mathf.FloorToInt(animTimer * FramePerSec);
            if (loopTime < WeatherAnim.Count)
            {
                RainDownRenderer.sprite = WeatherAnim[loopTime];
            }
            else
            {
                animTimer = 0;
                RainDownRenderer.sprite = WeatherAnim[0];
            }
        }
    }
}
