/// <summary>
/// Games-services ids by name. The ids are placeholders, like GPGSMapping's: each name is its
/// own id.
/// </summary>
public class GooglePlayConstants : Singleton<GooglePlayConstants>
{
    public string GetIDFor(string name)
    {
        return name;
    }
}
