-- 与 BottomItemSelect 相同：底部栏的一个格子，显示当前类别的一个物品或保持空白
-- bottomState 为 BottomState 的数值：1 植物，2 土壤，3 建筑；id 为该物品在 GameManager 对应列表中的下标
local lists = { "Plante", "Mud", "Building" }
local wants = { "WantCreatePlante", "WantCreateMud", "WanteCreateBuilding" }

local function ownImage()
    return self:GetComponent(typeof(CS.UnityEngine.UI.Image))
end

function setDefaultItem()
    state = 0
    itemName = ""
    -- 空格子不接收点击和悬停
    ownImage().raycastTarget = false
    BackgroundImage.enabled = false
    IconImage.enabled = false
    CountText.text = ""
    InfoGO:SetActive(false)
end

function setItem(bottomState, id, count)
    local item = CS.SpaceFarm.GameManager.Instance[lists[bottomState]][id]
    state = bottomState
    itemName = item.Name
    ownImage().raycastTarget = true
    BackgroundImage.enabled = true
    IconImage.enabled = true
    CountText.text = tostring(count)
    InfoText.text = itemName
    IconImage.sprite = item.ItemIcon
end

function select()
    -- 标记这次点击来自底部栏，同一次点击不会关闭气泡
    local gameManager = CS.SpaceFarm.GameManager.Instance
    gameManager.DonotCloseBottomBubble = true
    if wants[state] then
        gameManager[wants[state]](gameManager, itemName)
    end
end

function onMouseEnter()
    if itemName ~= nil and itemName ~= "" then
        InfoGO:SetActive(true)
    end
end

function onMouseExit()
    if itemName ~= nil and itemName ~= "" then
        InfoGO:SetActive(false)
    end
end
