/// <summary>
/// Plain record for one saved profile; ProfileController uses Photo as an index into the array that
/// Gender selects.
/// </summary>
public class ProfileStudent
{
    public string Name;
    public string Email;
    public int Photo;
    public int Gender;
}
