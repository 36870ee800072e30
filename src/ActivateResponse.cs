/// <summary>
/// JSON shapes read with JsonUtility: ActivateResponse holds a successful activation reply, and
/// ActivateValidationError holds an error reply with its type.
/// </summary>
[System.Serializable]
public class ActivateResponse
{
    public Rels rels;
    public Item item;
}

[System.Serializable]
public class Rels 
{
    public string self;
}

[System.Serializable]
public class Item
{
    public bool activated;
    public string site;
}

[System.Serializable]
public class ActivateValidationError
{
    public ValidationError error;
}

[System.Serializable]
public class ValidationError
{
    public string type;
}
