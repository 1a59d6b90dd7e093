-- 与 GoodsSelectActive 相同：在 SmallAndBig.x 和 SmallAndBig.y 之间循环缩放，每半程 1/Speed 秒
local Vector3 = CS.UnityEngine.Vector3
local timer = 0
local toBig = true

function update()
    timer = math.min(timer + CS.UnityEngine.Time.deltaTime * Speed, 1)
    if toBig then
        self.transform.localScale = Vector3.Lerp(Vector3.one * SmallAndBig.x, Vector3.one * SmallAndBig.y, timer)
    else
        self.transform.localScale = Vector3.Lerp(Vector3.one * SmallAndBig.y, Vector3.one * SmallAndBig.x, timer)
    end
    if timer == 1 then
        toBig = not toBig
        timer = 0
    end
end
