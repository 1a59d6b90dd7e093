/*
 * Lifecycle states for a cube, listed from WaitCreate to BuildingDestroy.
 */
namespace SpaceFarm
{
    public enum CubeState
    {
        WaitCreate,
        OnlyMud,
        Plante,
        Building,
        PlanteDestroy,
        PlanteHarvest,
        BuildingDestroy
    }
}
