/*
 * Drives the panel shown when a map location is chosen. Init fills in the text, illustration and
 * loot hints, spawns one animated card for each search, threat, objective, crisis and hardship,
 * and decides whether exploring or resting is offered. Map clicks stay off while the panel is
 * open; Disable turns them back on and destroys the spawned cards and icons. ExploreLocation and
 * RestLocation close the panel and start the marker's move, and GameProgress.movedThisTurn limits
 * this to one move per turn.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SimpleJSON;
using DG.Tweening;

public class LocationInspector : MonoBehaviour
{
    public Transform lootIconParent;

    [SerializeField]
    Sprite searchSprite;
    [SerializeField]
    Sprite threatSprite;
    [SerializeField]
    Sprite objectiveSprite;
    [SerializeField]
    Sprite crisisSprite;
    [SerializeField]
    Sprite lightOffSprite;
    [SerializeField]
    GameObject searchPrefab;
    [SerializeField]
    GameObject threatPrefab;
    [SerializeField]
    GameObject objectivePrefab;
    [SerializeField]
    GameObject crisisPrefab;
    [SerializeField]
    GameObject hardshipPrefab;
    [SerializeField]
    GameObject lootIconPrefab;
    [SerializeField]
    Image illustration;
    [SerializeField]
    Image background;
    [SerializeField]
    TextMeshProUGUI locationText;
    [SerializeField]
    Button exploreButton;
    [SerializeField]
    Button restButton;
    [SerializeField]
    GameObject canvas;
    [SerializeField]
    CardExpander cardExpander;
    public Transform cardSpawnTop;
    public Transform cardSpawnBottom;
    public Transform cardParent;
    public Transform locationIllustration;
    public Transform exploreWing;
    public Transform restWing;

    public Color backgroundColorEnabled;
    public Color backgroundColorDisabled;

    /// <summary>
    /// Cards are laid out in columns 270 apart starting at x -675, and each card stacked in a
    /// column sits 60 lower than the one before, starting at y -340.
    /// </summary>
    float cardTweenTime = 0.25f;
    float cardTweenDelay = 0.05f;
    float ySpacing = 60f;
    float yOffset = -340f;
    float xSpacing = 270f;
    float xOffset = -675f;

    Location currentLocation;

    public void Init(Location location)
    {
        canvas.SetActive(true);
        currentLocation = location;
        // Turned off so the map ignores clicks behind the panel until Disable turns it back on.
        LocationMouseEvents.clickable = false;
        locationText.text = location.locationText;
        Sprite sprite = SpriteManager.GetSprite("Location_" + location.locationText);
        // The illustration keeps its previous sprite when the location has none.
        if (sprite != null)
        {
            illustration.sprite = sprite;
        }
        background.color = backgroundColorDisabled;
        background.DOColor(backgroundColorEnabled, cardTweenTime);

        // Both actions are offered only when the path from the party's current location fits
        // within this turn's movement; resting is also hidden at a location whose threat is
        // enabled.
        PathFinder pf = new PathFinder(LocationMouseEvents.currentLocation, location);
        int pathLength = pf.GetPathMoveCount();
        if(pathLength <= GameProgress.movement)
        {
            exploreButton.gameObject.SetActive(true);
            restButton.gameObject.SetActive(!location.ThreatEnabled);
        }
        else
        {
            exploreButton.gameObject.SetActive(false);
            restButton.gameObject.SetActive(false);
        }

        // The illustration starts off screen at y 1000 and is tweened into place, while both wings
        // slide out from the centre.
        locationIllustration.transform.localPosition = new Vector3(0, 1000f, 0f);
        locationIllustration.transform.DOLocalMovePunch(new Vector3(0, 80f, 0f), cardTweenTime, 0f);
        exploreWing.localPosition = Vector3.zero;
        restWing.localPosition = Vector3.zero;
        exploreWing.DOLocalMovePunch(new Vector3(-220f, 70f, 0f), cardTweenTime, 0.1f);
        restWing.DOLocalMovePunch(new Vector3(230f, 70f, 0f), cardTweenTime, 0.1f);

        // Hint icons: a Threat icon when the base threat chance is 30 or more, and one icon for
        // each explore reward whose value in the location's file is 4 or more.
        if(location.baseThreatChance >= 30f)
        {
            CreateLootIcon("Threat");
        }
        TextAsset textAsset = Resources.Load("LocationContents/" + location.LocationText) as TextAsset;
        JSONNode node = JSON.Parse(textAsset.text);
        if (node["Explore"]["Book"].AsInt >= 4)
        {
            CreateLootIcon("Book");
        }
        if (node["Explore"]["Character"].AsInt >= 4)
        {
            CreateLootIcon("Character");
        }
        if (node["Explore"]["Food"].AsInt >= 4)
        {
            CreateLootIcon("Food");
        }
        if (node["Explore"]["Item"].AsInt >= 4)
        {
            CreateLootIcon("Item");
        }
        int index = 0;
        int deckIndex = 0;
        // Each search card gets its own column while deckIndex stays 0; for example, two searches
        // land at x -675 and x -405, with start delays of 0 and 0.05 seconds.
        foreach (Search i in location.searches)
        {
            SearchCard card = Card.InstantiateCard(searchPrefab, Vector3.zero, cardParent) as SearchCard;
            card.Init(i);
			card.transform.position = cardSpawnBottom.position;
            Vector3 endPos = new Vector3(xOffset + (xSpacing * index), yOffset + (deckIndex * -ySpacing), 0);
			card.transform.DOLocalMovePunch(endPos, cardTweenTime, index * cardTweenDelay + (cardTweenDelay * deckIndex));
            index++;
        }
        deckIndex = 0;
        // Threat cards share the next column and stack downward; after two searches, that is x
        // -135 at y -340, -400 and -460, with each delay 0.05 seconds later.
        foreach (Threat t in location.threats)
        {
            ThreatCard card = Card.InstantiateCard(threatPrefab, Vector3.zero, cardParent) as ThreatCard;
            card.Init(t);
			card.transform.position = cardSpawnBottom.position;
            Vector3 endPos = new Vector3(xOffset + (xSpacing * index), yOffset + (deckIndex * -ySpacing), 0);
			card.transform.DOLocalMovePunch(endPos, cardTweenTime, index * cardTweenDelay + (cardTweenDelay * deckIndex));
            deckIndex++;
        }
        // The column advances even when the group above was empty, so each later group keeps its
        // own column position.
        index++;
        deckIndex = 0;
        foreach (Objective j in location.objectives)
        {
            ObjectiveCard card = Card.InstantiateCard(objectivePrefab, Vector3.zero, cardParent) as ObjectiveCard;
            card.Init(j);
            card.transform.position = cardSpawnBottom.position;
            Vector3 endPos = new Vector3(xOffset + (xSpacing * index), yOffset + (deckIndex * -ySpacing), 0);
            card.transform.DOLocalMovePunch(endPos, cardTweenTime, index * cardTweenDelay + (cardTweenDelay * deckIndex));
            deckIndex++;
        }
        index++;
        deckIndex = 0;
        foreach (Crisis mc in location.crises)
        {
            CrisisCard card = Card.InstantiateCard(crisisPrefab, Vector3.zero, cardParent) as CrisisCard;
            card.Init(mc);
            card.transform.position = cardSpawnBottom.position;
            Vector3 endPos = new Vector3(xOffset + (xSpacing * index), yOffset + (deckIndex * -ySpacing), 0);
            card.transform.DOLocalMovePunch(endPos, cardTweenTime, index * cardTweenDelay + (cardTweenDelay * deckIndex));
            deckIndex++;
        }
        index++;
        deckIndex = 0;
        foreach (Hardship mc in location.hardships)
        {
            HardshipCard card = Card.InstantiateCard(hardshipPrefab, Vector3.zero, cardParent) as HardshipCard;
            card.Init(mc);
            card.transform.position = cardSpawnBottom.position;
            Vector3 endPos = new Vector3(xOffset + (xSpacing * index), yOffset + (deckIndex * -ySpacing), 0);
            card.transform.DOLocalMovePunch(endPos, cardTweenTime, index * cardTweenDelay + (cardTweenDelay * deckIndex));
            deckIndex++;
        }
        // The general tutorial appears only when both actions are available.
        if(exploreButton.gameObject.activeSelf && restButton.gameObject.activeSelf)
        {
            TutorialManager.ShowTutorial("location_inspector");
        }
        if (location.searches.Count > 0)
        {
            TutorialManager.ShowTutorial("search_card");
        }
        if (location.threats.Count > 0)
        {
            TutorialManager.ShowTutorial("threat_card");
        }
        if (location.objectives.Count > 0)
        {
            TutorialManager.ShowTutorial("objective_card");
        }
        if (location.hardships.Count > 0)
        {
            TutorialManager.ShowTutorial("hardship_card");
        }
    }

    public void Disable()
    {
		LocationMouseEvents.clickable = true;
		// Unity defers Destroy to the end of the frame, so the child list does not change while it
		// is walked.
		foreach (Transform t in cardParent)
		{
            Destroy(t.gameObject);
        }

        foreach (Transform t in lootIconParent)
        {
            Destroy(t.gameObject);
        }
        cardExpander.CleanUp();
		canvas.SetActive(false);
    }

    public void ExploreLocation()
    {
        // After one move this turn, further presses do nothing until AdvanceTurn clears the flag.
        if(GameProgress.movedThisTurn)
        {
            return;
        }
        GameProgress.movedThisTurn = true;
        Disable();
        // The second argument is true here and false in RestLocation; apart from that, the two
        // actions run the same steps.
        StartCoroutine(MarkerMovement.instance.MoveToLocation(currentLocation, true));
    }

    public void RestLocation()
    {
		if (GameProgress.movedThisTurn)
		{
			return;
		}
		GameProgress.movedThisTurn = true;
		Disable();
		StartCoroutine(MarkerMovement.instance.MoveToLocation(currentLocation, false));
	}

    void CreateLootIcon(string type)
    {
        GameObject lootIcon = Instantiate(lootIconPrefab);
        lootIcon.transform.SetParent(lootIconParent);
        // SetParent keeps world scale by default, so the local scale is reset to one to keep the
        // icon at its prefab size under a scaled parent.
        lootIcon.transform.localScale = Vector3.one;
        Image image = lootIcon.GetComponent<Image>();
        image.sprite = SpriteManager.GetSprite("Icon_" + type);
    }
}
