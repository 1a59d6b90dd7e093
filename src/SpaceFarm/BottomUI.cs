/*
 * Drives the bottom popup bubble that lists backpack items of one category, six per page.
 * ChangePlante, ChangeMud and ChangeBuilding each toggle a category. Opening one moves the bubble
 * over the matching button, resets to the first page and calls Refresh, which computes the page
 * count, clamps the page and fills the six slots through RefreshPage. Update animates the bubble's
 * x scale according to AnimState, and each toggle restarts that animation by resetting timer.
 * CloseAll closes the bubble, but not in the frame in which it was opened, because NowFrameOpen
 * stays true until LateUpdate.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
namespace SpaceFarm
{
    public class BottomUI : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last BottomUI to wake is the one reached through Instance.
        /// </summary>
        public static BottomUI Instance;
        public BottomState SelectState;
        public ViewState AnimState;
        public RectTransform PlantePos;
        public RectTransform MudPos;
        public RectTransform BuildingPos;
        public RectTransform BubbleRect;
        /// <summary>
        /// Seconds that an open or close animation lasts; timer runs from 0 to 1 over this span.
        /// </summary>
        public float ChangeTime;
        float timer;
        int pageNum = 0;
        /// <summary>
        /// Number of pages, the ceiling of the item count over six, recomputed by Refresh.
        /// </summary>
        int MaxPage;
        public ButtonUI PageUpButton;
        public ButtonUI PageDownButton;
        public List<BottomItemSelect> SelectItems;
        /// <summary>
        /// True only from a Change call that opened the bubble until LateUpdate of the same frame.
        /// </summary>
        bool NowFrameOpen = false;
        private void Awake()
        {
            Instance = this;
            SelectState = BottomState.None;
            AnimState = ViewState.Stop;
            // The bubble starts collapsed to zero width, matching the None state.
            BubbleRect.localScale = new Vector3(0, 1, 1);
        }

        private void Update()
        {
            switch (AnimState)
            {
                case ViewState.Open:
                    // Example: with ChangeTime 0.25 at 60 fps, timer grows by about 0.067 per
                    // frame, so the bubble reaches full width after roughly 15 frames.
                    timer += Time.deltaTime / ChangeTime;
                    // Clamping to exactly 1 is what lets the equality check below end the
                    // animation.
                    timer = Mathf.Min(timer, 1);
                    BubbleRect.localScale = Vector3.Lerp(new Vector3(0, 1, 1), Vector3.one, timer);
                    if (timer == 1)
                    {
                        AnimState = ViewState.Stop;
                    }
                    break;
                case ViewState.Close:
                    timer += Time.deltaTime / ChangeTime;
                    timer = Mathf.Min(timer, 1);
                    BubbleRect.localScale = Vector3.Lerp(Vector3.one, new Vector3(0, 1, 1), timer);
                    if (timer == 1)
                    {
                        AnimState = ViewState.Stop;
                    }
                    break;
                case ViewState.Stop:
                    break;
                default:
                    break;
            }
        }

        private void LateUpdate()
        {
            NowFrameOpen = false;
        }

        public void Refresh()
        {
            switch (SelectState)
            {
                case BottomState.Plante:
                    // Ceiling division by the page size of six: 13 items give 2 + 1 = 3 pages, 12
                    // give 2, and 0 give 0.
                    MaxPage = BackpackManager.Instance.PlanteDic.Count / 6 + (BackpackManager.Instance.PlanteDic.Count % 6 > 0 ? 1 : 0);
                    break;
                case BottomState.Mud:
                    MaxPage = BackpackManager.Instance.MudDic.Count / 6 + (BackpackManager.Instance.MudDic.Count % 6 > 0 ? 1 : 0);
                    break;
                case BottomState.Building:
                    MaxPage = BackpackManager.Instance.BuildingDic.Count / 6 + (BackpackManager.Instance.BuildingDic.Count % 6 > 0 ? 1 : 0);
                    break;
                // For None, MaxPage keeps its previous value.
                case BottomState.None:
                default:
                    break;

            }
            // pageNum is clamped to the last page, MaxPage - 1, or to 0 when there are no items.
            if (pageNum > MaxPage - 1)
            {
                pageNum = Mathf.Max(MaxPage - 1, 0);
            }
            // Page buttons are interactable only where a neighbouring page exists; with 0 or 1
            // page both end up disabled.
            PageUpButton.SetInteract(pageNum > 0);
            PageDownButton.SetInteract(pageNum < (MaxPage - 1));
            RefreshPage();
        }

        public void PageUp()
        {
            GameManager.Instance.DonotCloseBottomBubble = true;
            pageNum -= 1;
            PageUpButton.SetInteract(pageNum > 0);
            PageDownButton.SetInteract(pageNum < (MaxPage - 1));
            RefreshPage();
        }
        public void PageDown()
        {
            GameManager.Instance.DonotCloseBottomBubble = true;
            pageNum += 1;
            PageUpButton.SetInteract(pageNum > 0);
            PageDownButton.SetInteract(pageNum < (MaxPage - 1));
            RefreshPage();
        }
        public void RefreshPage()
        {
            int num = 0;
            // Slots cover enumeration indices start to end, six per page; page 1 shows items 6 to
            // 11.
            int start = pageNum * 6;
            int end = start + 5;
            switch (SelectState)
            {
                case BottomState.Plante:
                    // Items are placed in the dictionary's enumeration order. Example: 13 plants
                    // on page 2 give start 12 and end 17. Item 12 fills slot 0, the loop ends with
                    // num at 13, and the loop below clears slots 1 to 5.
                    foreach (var item in BackpackManager.Instance.PlanteDic)
                    {
                        if (num >= start && num <= end)
                        {
                            SelectItems[num - start].SetItem(SelectState, item.Key, item.Value);
                        }
                        else if (num > end)
                        {
                            // Stops enumerating once the page is full, since later items can't
                            // show on this page.
                            break;
                        }
                        num++;
                    }
                    // Clears the slots past the last item, so SelectItems needs at least six
                    // entries.
                    for (; num <= end; num++)
                    {
                        SelectItems[num - start].SetDefaultItem();
                    }
                    break;
                case BottomState.Mud:
                    foreach (var item in BackpackManager.Instance.MudDic)
                    {
                        if (num >= start && num <= end)
                        {
                            SelectItems[num - start].SetItem(SelectState, item.Key, item.Value);
                        }
                        else if (num > end)
                        {
                            break;
                        }
                        num++;
                    }
                    for (; num <= end; num++)
                    {
                        SelectItems[num - start].SetDefaultItem();
                    }
                    break;
                case BottomState.Building:
                    foreach (var item in BackpackManager.Instance.BuildingDic)
                    {
                        if (num >= start && num <= end)
                        {
                            SelectItems[num - start].SetItem(SelectState, item.Key, item.Value);
                        }
                        else if (num > end)
                        {
                            break;
                        }
                        num++;
                    }
                    for (; num <= end; num++)
                    {
                        SelectItems[num - start].SetDefaultItem();
                    }
                    break;
                case BottomState.None:
                default:
                    break;

            }
        }

        public void ChangePlante()
        {
            if (SelectState != BottomState.Plante)
            {
                SelectState = BottomState.Plante;
                AnimState = ViewState.Open;
                // Only x follows the category button; the bubble keeps its own height.
                BubbleRect.position = new Vector3(PlantePos.position.x, BubbleRect.position.y, 0);
                // The page resets before Refresh, so each newly opened category starts at its
                // first page.
                pageNum = 0;
                Refresh();
                NowFrameOpen = true;
            }
            else
            {
                // Choosing the category that is already open closes the bubble instead.
                SelectState = BottomState.None;
                AnimState = ViewState.Close;
            }
            // Restarts the animation in both branches, so a toggle during an animation begins the
            // new direction from its start.
            timer = 0;
        }
        public void ChangeMud()
        {
            if (SelectState != BottomState.Mud)
            {
                SelectState = BottomState.Mud;
                AnimState = ViewState.Open;
                BubbleRect.position = new Vector3(MudPos.position.x, BubbleRect.position.y, 0);
                pageNum = 0;
                Refresh();
                NowFrameOpen = true;
            }
            else
            {
                SelectState = BottomState.None;
                AnimState = ViewState.Close;
            }
            timer = 0;
        }
        public void ChangeBuilding()
        {
            if (SelectState != BottomState.Building)
            {
                SelectState = BottomState.Building;
                AnimState = ViewState.Open;
                BubbleRect.position = new Vector3(BuildingPos.position.x, BubbleRect.position.y, 0);
                pageNum = 0;
                Refresh();
                NowFrameOpen = true;
            }
            else
            {
                SelectState = BottomState.None;
                AnimState = ViewState.Close;
            }
            timer = 0;
        }

        public void CloseAll()
        {
            // Skipped when the bubble is already closed, and when a Change call opened it in this
            // frame, so a close request in the same frame as an open doesn't undo it.
            if (NowFrameOpen || SelectState == BottomState.None)
            {
                return;
            }
            SelectState = BottomState.None;
            AnimState = ViewState.Close;
            timer = 0;
        }

        public void PressSave()
        {
            // Raises the same GameManager flag that the slot and page handlers raise.
            GameManager.Instance.DonotCloseBottomBubble = true;
        }
    }
}
