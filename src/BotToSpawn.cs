/// <summary>
/// Describes one spawnable bot: the prefab name under Resources/Prefabs, a relative pick weight and
/// where it may appear. The two- and three-argument constructors give a forest-only bot. The
/// four-argument form makes the two places exclusive (true gives village only), and the
/// five-argument form sets both flags independently.
/// </summary>
public class BotToSpawn
{
	public string NameInResources;
	public bool isFoodOrWater;
	public bool Village;
	public bool Forest;
	public int ChanceWeight;
	public BotToSpawn(string nameInResources, int chanceweight)
	{
		NameInResources = nameInResources;
		ChanceWeight = chanceweight;
		isFoodOrWater = false;
		Village = false;
		Forest = true;
	}

	public BotToSpawn(string nameInResources, int chanceweight, bool isfood)
	{
		NameInResources = nameInResources;
		isFoodOrWater = isfood;
		ChanceWeight = chanceweight;
		Village = false;
		Forest = true;
	}
	public BotToSpawn(string nameInResources, int chanceweight, bool isfood, bool isVillageOnly)
	{
		NameInResources = nameInResources;
		isFoodOrWater = isfood;
		ChanceWeight = chanceweight;
		Village = isVillageOnly;
		Forest = !isVillageOnly;
	}
	public BotToSpawn(string nameInResources, int chanceweight, bool isfood, bool isVillage, bool inForest)
	{
		NameInResources = nameInResources;
		isFoodOrWater = isfood;
		ChanceWeight = chanceweight;
		Village = isVillage;
		Forest = inForest;
	}
}
