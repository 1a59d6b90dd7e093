namespace SpaceFarm
{

    /// <summary>
    /// Speaker of a dialogue line.
    /// </summary>
    public enum WhoSaid
    { 
        Thoughtless,
        Unhappy,
        FatGuy,
        ThinGuy
    }

    /// <summary>
    /// A line is either still being typed out or waiting for the player to advance.
    /// </summary>
    public enum DialogState
    { 
        Writing,
        WaitingNext,
    }
}
