/// <summary>
/// Holds one album row: an id, a name and a state.
/// </summary>
public class AlbumData
{
    public int id;

    public string name;

    public int state;
}
