-- 与 ButtonUI 相同：按钮图片在启用、禁用和悬停三张之间切换，每帧按 canInteract 开关 Button
canInteract = true

function onEnable()
    -- 启用时重置图片，避免隐藏前的悬停图片残留
    onMouseExit()
end

function update()
    button.enabled = canInteract
end

function setInteract(flag, reserve)
    -- reserve 为 true 且状态不变时跳过，保留当前的悬停图片
    if reserve and canInteract == flag then
        return
    end
    canInteract = flag
    -- 与离开时相同：可交互显示启用图片，否则显示禁用图片
    onMouseExit()
end

function onMouseEnter()
    if canInteract then
        image.sprite = HoverButtonSprite
    end
end

function onMouseExit()
    if canInteract then
        image.sprite = EnableButtonSprite
    else
        image.sprite = DisAbleButtonSprite
    end
end
