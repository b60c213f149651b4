/// <summary>
/// Lists every item type in one enum: the first sixteen, from SunStoneMedallion to Death, are
/// usable items, and the last seventeen, each prefixed Collectible, are collectibles, so the
/// grouping rests only on declaration order and naming.
/// </summary>
public enum ItemType
{	
	//ITEMS
	SunStoneMedallion,
    MoonlightStoneMedallion,
    HirottaStone,
    GoldCrown,
	PersonalLetterToKingOfNibama,
    TelepathyBall,
    TeleportPowder,
    PowerBracelet,
    Life,
    CaneOfFlight,
    MagicCapsuleA,
    MagicCapsuleB,
    SukopakoMotorcycle,
    Peticopter,
    Boat,
    Death,

    //COLLECTABLES
    CollectibleBox01,
    CollectibleBox02,
    CollectibleBox03,
    CollectibleAlexBmx,
    CollectibleCartridge,
    CollectibleMSII,
    CollectibleDogPendant,
    CollectibleChicken,
    CollectibleMagicDice,
    CollectibleMagicHammer,
    CollectibleRoseCandy,
    CollectibleShuriken,
    CollectibleSpaceship,
    CollectibleStarMedallion,
    CollectibleToyCar,
    CollectibleYellowRing,
    CollectibleSkate
}
