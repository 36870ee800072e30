/// <summary>
/// A loading step function, as LoaderSettings lists them.
/// </summary>
public delegate void LoaderStep();

/// <summary>
/// The payload of LoaderManager's events, which carry nothing.
/// </summary>
public class VoidEventArgs { }
