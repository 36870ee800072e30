/// <summary>
/// A house decoration a tap switches on or off; playEE gives the new state to save.
/// </summary>
public interface IHomebaseEEToggle
{
    int playEE();
    void applyCurrentState(int apply);
}

/// <summary>
/// A house decoration a tap moves to its next look; cycleDecor gives the new state to save.
/// </summary>
public interface IHomebaseEECycle
{
    int cycleDecor();
    void applyCurrentState(int apply);
}

/// <summary>
/// A house object a tap plays, with nothing to save.
/// </summary>
public interface IHomebaseClickToPlay
{
    void playEE();
}

/// <summary>
/// A village decoration a tap switches on or off; playEE gives the new state to save.
/// </summary>
public interface IMainsceneEEToggle
{
    int playEE();
    void applyCurrentState(int apply);
}

/// <summary>
/// A village decoration a tap moves to its next look; cycleDecor gives the new state to save.
/// </summary>
public interface IMainsceneEECycle
{
    int cycleDecor();
    void applyCurrentState(int apply);
}

/// <summary>
/// A village object a tap plays, with nothing to save.
/// </summary>
public interface IMainsceneClickToPlay
{
    void playEE();
}
