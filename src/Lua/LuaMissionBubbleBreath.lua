-- 与 MissionBubbleBreath 相同：在 0.8 和 1 之间呼吸缩放，每半程 BreathTime 秒，先缩小
local Vector3 = CS.UnityEngine.Vector3
local timer = 0
local toBig = false

function update()
    timer = math.min(timer + CS.UnityEngine.Time.deltaTime / BreathTime, 1)
    if toBig then
        self.transform.localScale = Vector3.Lerp(Vector3.one * 0.8, Vector3.one, timer)
    else
        self.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.8, timer)
    end
    if timer == 1 then
        timer = 0
        toBig = not toBig
    end
end
