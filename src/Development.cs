/// <summary>
/// Plain save class: SharpSerializer rebuilds it with the parameterless constructor.
/// </summary>
public class Development
{
}
