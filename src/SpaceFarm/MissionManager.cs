/*
 * Runs a queue of missions one at a time and keeps the mission panel in step with progress.
 * AddMission takes the next MissionGroup from Missions. CheckMission tallies mud, plants and
 * buildings over GameManager's CubeMap and hands the counts to the mission, while HarvestPlante
 * reports a single harvest; both then update the complete button, the completion marker and the
 * three aim views. CompleteMission settles money, queues an optional dialogue, clears the mission
 * and calls AddMission and then CheckMission, the same order that Start uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SpaceFarm
{
    public class MissionManager : MonoBehaviour
    {
        public static MissionManager Instance;
        public GameObject MissionGO;
        public ButtonUI CompleteButton;

        public List<MissionGroup> Missions;
        /// <summary>
        /// The active mission, or null when none is running; every update path branches on this.
        /// </summary>
        public MissionGroup mission;
        public Mission MissionView1;
        public Mission MissionView2;
        public Mission MissionView3;
        public Text MissionCountText;
        public GameObject MissionCompleteGO;
        public GameObject NewMissionGO;
        public GameObject MissionEnd;
        private void Awake()
        {
            Instance = this;
        }
        // Start is called before the first frame update
        void Start()
        {
            // Cleared before AddMission, which takes from the queue only while mission is null.
            mission = null;
            AddMission();
            CheckMission();

        }

        public void HarvestPlante(string planteName)
        {
            if (mission != null)
            {
                // Unlike CheckMission, only the harvested plant's name is passed; completion is
                // then read back from the mission.
                mission.CheckAim(planteName);
                if (mission.IsComplete)
                {
                    CompleteButton.SetInteract(true);
                    MissionCompleteGO.SetActive(true);
                    NewMissionGO.SetActive(false);
                }
                else
                {
                    CompleteButton.SetInteract(false);
                    MissionCompleteGO.SetActive(false);
                }
                MissionView1.SetMission(mission.Aim1);
                MissionView2.SetMission(mission.Aim2);
                MissionView3.SetMission(mission.Aim3);
            }
            else
            {
                CompleteButton.SetInteract(false);
                MissionCompleteGO.SetActive(false);
            }
        }

        public void CheckMission()
        {
            if (mission != null)
            {
                // Counts are rebuilt from scratch on each call, with one entry per distinct mud,
                // plant or building name.
                Dictionary<string, int> muds = new Dictionary<string, int>();
                Dictionary<string, int> plantes = new Dictionary<string, int>();
                Dictionary<string, int> builds = new Dictionary<string, int>();
                int TotalLand = 0;
                int TotalPlante = 0;
                int TotalBuilding = 0;
                foreach (var c in GameManager.Instance.CubeMap.Values)
                {
                    switch (c.gridState)
                    {
                        // Land states with no plant or building count toward land and mud only.
                        case CubeState.OnlyMud:
                        case CubeState.PlanteDestroy:
                        case CubeState.PlanteHarvest:
                            TotalLand += 1;
                            if (muds.TryGetValue(c.Mud, out int mudout))
                            {
                                muds[c.Mud] = mudout + 1;
                            }
                            else
                            {
                                muds[c.Mud] = 1;
                            }
                            break;
                        // Example: two cubes growing the same plant on one mud and one bare cube
                        // on that mud give that mud a count of 3, TotalLand 3, one plant entry of
                        // 2 and TotalPlante 2.
                        case CubeState.Plante:
                            TotalLand += 1;
                            if (muds.TryGetValue(c.Mud, out int mudout2))
                            {
                                muds[c.Mud] = mudout2 + 1;
                            }
                            else
                            {
                                muds[c.Mud] = 1;
                            }
                            TotalPlante += 1;
                            if (plantes.TryGetValue(c.Plante, out int planteout))
                            {
                                plantes[c.Plante] = planteout + 1;
                            }
                            else
                            {
                                plantes[c.Plante] = 1;
                            }
                            break;
                        case CubeState.Building:
                            // A building cube counts its mud as well as the building.
                            TotalLand += 1;
                            if (muds.TryGetValue(c.Mud, out int mudout3))
                            {
                                muds[c.Mud] = mudout3 + 1;
                            }
                            else
                            {
                                muds[c.Mud] = 1;
                            }
                            TotalBuilding += 1;
                            if (builds.TryGetValue(c.Building, out int buildingout))
                            {
                                builds[c.Building] = buildingout + 1;
                            }
                            else
                            {
                                builds[c.Building] = 1;
                            }
                            break;
                        default:
                            break;
                    }
                }
                // IsComplete is read only after this call, so the mission's completion reflects
                // these tallies.
                mission.CheckAim(muds, TotalLand, plantes, TotalPlante, builds, TotalBuilding);
                if (mission.IsComplete)
                {
                    CompleteButton.SetInteract(true);
                    MissionCompleteGO.SetActive(true);
                    NewMissionGO.SetActive(false);
                }
                else
                {
                    CompleteButton.SetInteract(false);
                    MissionCompleteGO.SetActive(false);
                }
                MissionView1.SetMission(mission.Aim1);
                MissionView2.SetMission(mission.Aim2);
                MissionView3.SetMission(mission.Aim3);
            }
            else
            {
                CompleteButton.SetInteract(false);
                MissionCompleteGO.SetActive(false);
            }
        }

        public void AddMission()
        {
            // Missions acts as a queue: the first entry becomes the active mission and is removed,
            // so each mission is taken once.
            if (mission == null && Missions.Count > 0)
            {
                NewMissionGO.SetActive(true);
                mission = Missions[0];
                Missions.RemoveAt(0);
            }
            else
            {
                // Reached whenever no new mission is taken, including when one is still active.
                MissionEnd.SetActive(true);
            }
            // TotalAim counts the aims with UseAim set, from 0 to 3, and is shown in
            // MissionCountText.
            int TotalAim = 0;
            if (mission != null)
            {
                if (mission.Aim1.UseAim)
                {
                    TotalAim += 1;
                }
                if (mission.Aim2.UseAim)
                {
                    TotalAim += 1;
                }
                if (mission.Aim3.UseAim)
                {
                    TotalAim += 1;
                }
            }
            else
            {
                // With no mission left, all three aim views are given null.
                MissionView1.SetMission(null);
                MissionView2.SetMission(null);
                MissionView3.SetMission(null);
            }
            MissionCountText.text = TotalAim.ToString();
        }

        public void OpenMissionPanel()
        {
            MissionGO.SetActive(true);
            NewMissionGO.SetActive(false);
        }

        public void CompleteMission()
        {
            if (mission != null)
            {
                // Only the first aim with UseAim set and type HandInMoney is charged; the else
                // chain skips any later ones.
                if (mission.Aim1.UseAim && mission.Aim1.aimType == AimType.HandInMoney)
                {
                    BackpackManager.Instance.ChangeMoney(-mission.Aim1.NeedCount);
                }
                else if (mission.Aim2.UseAim && mission.Aim2.aimType == AimType.HandInMoney)
                {
                    BackpackManager.Instance.ChangeMoney(-mission.Aim2.NeedCount);
                }
                else if (mission.Aim3.UseAim && mission.Aim3.aimType == AimType.HandInMoney)
                {
                    BackpackManager.Instance.ChangeMoney(-mission.Aim3.NeedCount);
                }
                // The bonus is paid after any hand-in deduction.
                BackpackManager.Instance.ChangeMoney(mission.BonusMoney);
                if (mission.UseDialogue)
                {
                    DialogueManager.Instance.AddDialogue(mission.CompleteDialogue);
                }
                // Clearing the mission first lets AddMission take the next one, and CheckMission
                // then evaluates it against the current farm.
                mission = null;
                AddMission();
                CheckMission();
            }
        }
    }
}
