using System.Collections.Generic;

public static class PartyManager
{
    public static List<CharacterData> characters = new List<CharacterData>();

    /// <summary>
    /// The party with the saveID of the location its pin stands on.
    /// </summary>
    public static SaveParty Save()
    {
        SaveParty sp = new SaveParty();
        sp.characters = characters;
        sp.locationID = LocationMouseEvents.currentLocation.saveID;
        return sp;
    }

    public static void Load(SaveParty sp)
    {
        characters = sp.characters;
        MarkerMovement.instance.SetToLocation(MapGenerator.locations.Find(l => l.saveID == sp.locationID));
    }
}
