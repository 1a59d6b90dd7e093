-- 与 CubeInfoViewUI 相同：鼠标选中植物或建筑格子时显示信息框，否则隐藏
local CubeState = CS.SpaceFarm.CubeState

-- 天气值 100 以上为好，0 到 99 为一般，负数为差
local function weatherSprite(value)
    if value >= 100 then
        return Good
    elseif value >= 0 then
        return Balance
    end
    return Bad
end

function update()
    local cube = CS.SpaceFarm.GameManager.Instance.NowSelectCube
    local value, max, texts
    if cube ~= nil and cube.gridState == CubeState.Plante then
        Title.text = cube.Plante
        value = cube.PlanteHp
        max = cube.planteProperty:GetMaxHp(cube.mudProperty.Type)
        texts = { "状态：健康", "状态：一般", "状态：不佳" }
        OutputCount.text = string.format("价值：%d", cube.OutputMoney)
        SunType.sprite = weatherSprite(cube.planteProperty.WeatherSun)
        RainType.sprite = weatherSprite(cube.planteProperty.WeatherRain)
        SnowType.sprite = weatherSprite(cube.planteProperty.WeatherSnow)
    elseif cube ~= nil and cube.gridState == CubeState.Building then
        Title.text = cube.Building
        value = cube.BuildingTimer
        max = cube.buildingProperty.BuildingTime
        texts = { "状态：崭新", "状态：破损", "状态：严重破损" }
        OutputCount.text = ""
        SunType.sprite = Balance
        -- 防雪建筑防孢子絮，其余建筑都显示为防溶酸
        if cube.buildingProperty.Type == CS.SpaceFarm.BuildingType.ProtectSnow then
            SnowType.sprite = Protect
            RainType.sprite = NoEffect
        else
            SnowType.sprite = NoEffect
            RainType.sprite = Protect
        end
    else
        MoveRect.gameObject:SetActive(false)
        return
    end
    MoveRect.gameObject:SetActive(true)
    -- 以最大值的 0.8 和 0.4 为界
    if value >= max * 0.8 then
        State.text = texts[1]
        HealthImage.sprite = Green
    elseif value >= max * 0.4 then
        State.text = texts[2]
        HealthImage.sprite = Yellow
    else
        State.text = texts[3]
        HealthImage.sprite = Red
    end
    local one = math.max(0, math.min(1, value / max))
    HpValue.sizeDelta = CS.UnityEngine.Vector2(ValueRange.x + (ValueRange.y - ValueRange.x) * one, 19)
    -- 世界坐标 x 大于 10 的格子把信息框放在左边
    local screenPos = CS.UnityEngine.Camera.main:WorldToScreenPoint(cube.transform.position)
    if cube.transform.position.x > 10 then
        MoveRect.position = screenPos + LeftOffset
    else
        MoveRect.position = screenPos + RightOffset
    end
    SunType:SetNativeSize()
    RainType:SetNativeSize()
    SnowType:SetNativeSize()
end
