/// <summary>
/// A Card that keeps the Search object passed to Init in its public field.
/// </summary>
public class SearchCard : Card
{
    public Search search;

    public void Init(Search item)
    {
        search = item;
    }
}
