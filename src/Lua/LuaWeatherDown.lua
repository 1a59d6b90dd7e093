-- 与 WeatherDown 相同：按游戏时间以每秒 FramePerSec 帧循环播放 WeatherAnim
local animTimer = 0

function update()
    animTimer = animTimer + CS.SpaceFarm.GameManager.Instance.DeltaTime
    local loopTime = math.floor(animTimer * FramePerSec)
    if loopTime < WeatherAnim.Count then
        RainDownRenderer.sprite = WeatherAnim[loopTime]
    else
        animTimer = 0
        RainDownRenderer.sprite = WeatherAnim[0]
    end
end
