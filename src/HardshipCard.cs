/// <summary>
/// An inspector card that keeps the Hardship it was initialised with.
/// </summary>
public class HardshipCard : Card
{
    public Hardship hardship;

    public void Init(Hardship item)
    {
        hardship = item;
    }
}
