/// <summary>
/// Loads TownMaster rows from the Resources text asset at path town.
/// </summary>
public class TownMasterTable : MasterTableBase<TownMaster>
{
    private static readonly string FilePath = "town";

    public void Load()
    {
        Load(FilePath);
    }
}
