/*
 * Shared enums for the farm game. ShopUI uses ItemType to pick a property table and a backpack
 * dictionary. It uses BuildingType to choose which weather a building shields, and MudType to mark
 * the best soil. UIManager uses Weather, and LerpState drives its two-phase icon slide.
 * StartAnimText steps through StartAnimTextState in the order declared.
 */
namespace SpaceFarm
{
    public enum AimType
    {
        MudInGame,
        PlanteInGame,
        OwnMud,
        OwnPlante,
        OwnBuilding,
        HarvestPlante,
        HandInMoney
    }

    public enum AnimState
    {
        Seed,
        Grown,
        Mature,
        BuildingCreate,
        BuildingWork,
        BuildingDestroy,
        MudBack
    }

    public enum BottomState
    {
        None,
        Plante,
        Mud,
        Building
    }

    public enum BuildingType
    {
        ProtectRain,
        ProtectSnow
    }

    public enum ItemType
    {
        Mud,
        Plante,
        Building
    }

    public enum LerpState
    {
        GoDown,
        GoUp
    }

    public enum MudType
    {
        A,
        B
    }

    public enum SelectActiveState
    {
        ToBig,
        ToSmall
    }

    public enum StartAnimTextState
    {
        BeforeBlack,
        Black,
        AfterBlack,
        Appear,
        Waiting,
        Up
    }

    public enum ViewState
    {
        Stop,
        Open,
        Close
    }

    public enum Weather
    {
        Sun,
        Rain,
        Snow
    }
}
