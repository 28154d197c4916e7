/// <summary>
/// A Card that keeps the Threat object passed to Init in its public field.
/// </summary>
public class ThreatCard : Card
{
    public Threat threat;

    public void Init(Threat item)
    {
        threat = item;
    }
}
