/// <summary>
/// An inspector card that keeps the Crisis it was initialised with.
/// </summary>
public class CrisisCard : Card
{
    public Crisis crisis;

    public void Init(Crisis item)
    {
        crisis = item;
    }
}
