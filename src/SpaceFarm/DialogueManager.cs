/*
 * Plays queued dialogues with a typewriter effect on a dedicated panel. Once the game has started,
 * Update opens the panel whenever the queue is non-empty and hides the main UI and bottom bar.
 * While the panel is open, it reveals the current line at countPerSec characters per second. Space
 * first completes the line and then clears it; clearing leaves nowDialogInfo null, so Update
 * fetches the next line through NextDialogue. Exhausted dialogues apply their unlocks and leave
 * the queue, and an empty queue restores the normal UI. GameManager treats the open panel as a
 * pause: DeltaTime is zero and clicks are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace SpaceFarm
{
    public enum WhoSaid
    {
        None,
        Thoughtless,
        Unhappy,
        FatGuy,
        ThinGuy,
    }
    public enum DialogState
    {
        Writing,
        WaitingNext,
    }
    public class DialogueManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; GameManager reads DialogueGO through it to decide whether play is paused.
        /// </summary>
        public static DialogueManager Instance;
        [Header("对话讯息")]
        public List<Dialogue> NowDialogues;
        [Header("组件")]
        public GameObject AllUIGO;
        public GameObject DialogueGO;
        public Image SpeakerNameImage;
        public Image SpeakerImage;
        public Text DialogueText;
        public RectTransform Triangle;
        public GameObject GameBottomGO;
        [Header("素材")]
        public Sprite ThoughtlessSprite;
        public Sprite UnhappySprite;
        public Sprite FatSprite;
        public Sprite ThinSprite;
        public Sprite ThoughtlessNameSprite;
        public Sprite UnhappyNameSprite;
        public Sprite FatNameSprite;
        public Sprite ThinNameSprite;
        [Header("控制")]
        public float countPerSec; // 文字速度
        /// <summary>
        /// Null means no line is on screen, which makes the next Update call NextDialogue.
        /// </summary>
        DialogueInfo nowDialogInfo;
        /// <summary>
        /// Writing while characters are still being revealed, WaitingNext once the full line and
        /// the triangle marker are shown.
        /// </summary>
        DialogState dialogState;
        /// <summary>
        /// Fractional count of revealed characters: at countPerSec 20 and a 0.05 s frame it grows
        /// by 1 per frame.
        /// </summary>
        float nowLength;
        private void Awake()
        {
            Instance = this;
            nowDialogInfo = null;
        }
        private void Update()
        {   
            // Queued dialogues wait, and the panel stays as it is, until the game has started.
            if(GameManager.Instance.GameIsStart == false)
            {
                return;
            }
            if(DialogueGO.activeInHierarchy == true)
            {
                // Space is handled before the null check, so a press in WaitingNext clears the
                // line and the same frame advances to the next one.
                if(Input.GetKeyDown(KeyCode.Space))
                {
                    PressLeftMouse();
                }
                if(nowDialogInfo == null)
                {
                    NextDialogue();
                    return;
                }
                if(dialogState == DialogState.Writing)
                {
                    // Accumulates time-based progress even at low frame rates, so the reveal speed
                    // does not depend on the frame rate.
                    nowLength += countPerSec * Time.deltaTime;
                    // Reaching the full length switches to WaitingNext, shows the whole text and
                    // the continue marker.
                    if(nowLength >= nowDialogInfo.sayWhat.Length)
                    {
                        dialogState = DialogState.WaitingNext;
                        DialogueText.text = nowDialogInfo.sayWhat;
                        Triangle.gameObject.SetActive(true);
                    }
                    else
                    {
                        // Only the integer part is shown: nowLength 3.7 displays the first 3
                        // characters.
                        DialogueText.text = nowDialogInfo.sayWhat.Substring(0,(int)nowLength);
                    }
                    return;
                }
            }
            else
            {
                // With the panel closed, any queued dialogue reopens it, including one added by
                // AddDialogue during play.
                if(NowDialogues.Count > 0)
                {
                    AllUIGO.SetActive(false);
                    DialogueGO.SetActive(true);
                    GameBottomGO.SetActive(false);
                    // Clearing first resets the text and marker before the first line is taken.
                    CleanDialogue();
                    NextDialogue();
                }
            }
        }

        private void NextDialogue()
        {
            // Every advance drops any pending mud, plant or building placement and returns the
            // mouse to Select.
            GameManager.Instance.CancelWant();
            // Finished dialogues at the front are unlocked and removed; the next line comes from the
            // first dialogue that still has lines, so queued dialogues play in order.
            for(int i = 0; i < NowDialogues.Count; i++)
            {
                // A dialogue with no lines left grants its unlocks; names missing from the
                // property dictionaries are skipped.
                if(NowDialogues[i].dialogueInfos.Count == 0)
                {
                    foreach(string planteName in NowDialogues[i].UnlockPlante)
                    {
                        PlanteProperty plante;
                        if( GameManager.Instance.PlanteProperties.TryGetValue(planteName, out plante))
                        {
                            plante.IsLocked = false;
                        }
                    }
                    foreach(string mudName in NowDialogues[i].UnlockMud)
                    {
                        MudProperty mud;
                        if( GameManager.Instance.MudProperties.TryGetValue(mudName, out mud))
                        {
                            mud.IsLocked = false;
                        }
                    }
                    foreach(string buildingName in NowDialogues[i].UnlockBuilding)
                    {
                        BuildingProperty building;
                        if( GameManager.Instance.BuildingProperties.TryGetValue(buildingName, out building))
                        {
                            building.IsLocked = false;
                        }
                    }
                    // Removing shifts later dialogues down, so i-- makes the loop look at the same
                    // index again.
                    NowDialogues.RemoveAt(i);
                    i--;
                }
                else
                {
                    // The line is taken from the front and removed, so each line is shown once.
                    SetDialogueInfo(NowDialogues[i].dialogueInfos[0]);
                    NowDialogues[i].dialogueInfos.RemoveAt(0);
                    break;
                }
            }
            // A dialogue whose last line was just taken stays queued with an empty list. The
            // following advance unlocks and removes it, so the panel closes one press after the
            // final line is dismissed.
            if(NowDialogues.Count == 0) // 对话结束
            {
                CleanDialogue();
                AllUIGO.SetActive(true);
                DialogueGO.SetActive(false);
                GameBottomGO.SetActive(true);
            }
        }

        /// <summary>
        /// Swaps the portrait and name plate for the four named speakers; None leaves the previous
        /// sprites in place. The name plate is then resized to its sprite's native size.
        /// </summary>
        public void SetSpeaker(WhoSaid whoSaid)
        {
            switch (whoSaid)
            {
                case WhoSaid.Thoughtless:
                    SpeakerImage.sprite = ThoughtlessSprite;
                    SpeakerNameImage.sprite = ThoughtlessNameSprite;
                    break;
                case WhoSaid.Unhappy:
                    SpeakerImage.sprite = UnhappySprite;
                    SpeakerNameImage.sprite = UnhappyNameSprite;
                    break;
                case WhoSaid.FatGuy:
                    SpeakerImage.sprite = FatSprite;
                    SpeakerNameImage.sprite = FatNameSprite;
                    break;
                case WhoSaid.ThinGuy:
                    SpeakerImage.sprite = ThinSprite;
                    SpeakerNameImage.sprite = ThinNameSprite;
                    break;
            }
            SpeakerNameImage.SetNativeSize();
        }

        /// <summary>
        /// Starts a fresh reveal of the given line from zero characters.
        /// </summary>
        public void SetDialogueInfo(DialogueInfo info)
        {
            nowDialogInfo = info;
            nowLength = 0;
            dialogState = DialogState.Writing;
            SetSpeaker(nowDialogInfo.whoSaid);
        }

        /// <summary>
        /// Besides blanking the text, nulling nowDialogInfo is what tells Update to advance.
        /// </summary>
        public void CleanDialogue()
        {
            nowDialogInfo = null;
            DialogueText.text = "";
            Triangle.gameObject.SetActive(false);
        }

        /// <summary>
        /// Two-stage advance: the first press finishes typing by jumping nowLength to the full
        /// length, and the second clears the line.
        /// </summary>
        public void PressLeftMouse()
        {
            if(dialogState == DialogState.Writing)
            {
                nowLength = nowDialogInfo.sayWhat.Length;
            }
            else if(dialogState == DialogState.WaitingNext)
            {
                CleanDialogue();
            }
        }
        /// <summary>
        /// Appends to the end of the queue; lines are always taken from the first non-empty
        /// dialogue, so this plays after those already queued.
        /// </summary>
        public void AddDialogue(Dialogue dialogue)
        {
            NowDialogues.Add(dialogue);
        }

        
    }
}
