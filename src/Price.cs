/// <summary>
/// A theme's price; nothing reads it.
/// </summary>
[System.Serializable]
public class Price {
}
