/// <summary>
/// Holds one row of the town CSV. MasterBase fills these private-set properties by reflection from
/// columns of the same names, with PX and PY parsed as floats.
/// </summary>
public class TownMaster : MasterBase
{
    public int ID { get; private set; }
    public string Name { get; private set; }
    public int Area { get; private set; }
    public float PX { get; private set; }
    public float PY { get; private set; }
    public int Town1 { get; private set; }
    public int Town2 { get; private set; }
    public int Town3 { get; private set; }
    public int Town4 { get; private set; }
    public int Town5 { get; private set; }
    public int Town6 { get; private set; }
}
