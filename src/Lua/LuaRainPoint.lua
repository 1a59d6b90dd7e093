-- 与 RainPoint 相同：循环播放雨滴动画，每轮换到菱形 |x| + |y| = OffsetSize 上的随机一点
local Random = CS.UnityEngine.Random
local animTimer = 0
local centerPos
local frameSpeed

local function moveToRandomPoint()
    local offsetX = Random.Range(0.0, OffsetSize)
    local offsetY = OffsetSize - offsetX
    if math.floor(Random.Range(0, 2)) == 0 then
        offsetX = -offsetX
    end
    if math.floor(Random.Range(0, 2)) == 0 then
        offsetY = -offsetY
    end
    self.transform.position = centerPos + CS.UnityEngine.Vector3(offsetX, offsetY, 0)
end

function start()
    centerPos = self.transform.position
    -- Lua 的数字只会走浮点 Range，向下取整得到整数：每秒 10 到 19 帧，重新开始时 12 到 25 帧
    frameSpeed = math.floor(Random.Range(10, 20))
    moveToRandomPoint()
end

function update()
    animTimer = animTimer + CS.SpaceFarm.GameManager.Instance.DeltaTime
    local loopTime = math.floor(animTimer * frameSpeed)
    if loopTime < RainAnim.Count then
        RainPointRenderer.sprite = RainAnim[loopTime]
    else
        frameSpeed = math.floor(Random.Range(12, 26))
        moveToRandomPoint()
        animTimer = 0
        RainPointRenderer.sprite = RainAnim[0]
    end
end
