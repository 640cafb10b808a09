/// <summary>
/// One energy row keyed by id. It always holds exactly three initEnergy entries, one for each
/// initEnergy_0 to initEnergy_2 column pair.
/// </summary>
class MainlandEnergyDesc
{
    public int id { get; protected set; }

    public int type { get; protected set; }

    public InitEnergy[] initEnergy { get; protected set; }

    public MainlandEnergyDesc()
    {
        // The entries are created here so ReadItem can assign into them. The array length must
        // equal the number of column pairs read.
        initEnergy = new InitEnergy[3];
        initEnergy[0] = new InitEnergy();
        initEnergy[1] = new InitEnergy();
        initEnergy[2] = new InitEnergy();
    }

    public int GetKey1()
    {
        return id;
    }

    public static readonly string _KEY_id = "id";
    public static readonly string _KEY_type = "type";
    public static readonly string _KEY_initEnergy_0_id = "initEnergy_0_id";
    public static readonly string _KEY_initEnergy_0_value = "initEnergy_0_value";
    public static readonly string _KEY_initEnergy_1_id = "initEnergy_1_id";
    public static readonly string _KEY_initEnergy_1_value = "initEnergy_1_value";
    public static readonly string _KEY_initEnergy_2_id = "initEnergy_2_id";
    public static readonly string _KEY_initEnergy_2_value = "initEnergy_2_value";

    public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
    {
        id = txf.Get<int>(_KEY_id);

        type = txf.Get<int>(_KEY_type);

        initEnergy[0].id = txf.Get<int>(_KEY_initEnergy_0_id);
        initEnergy[0].value = txf.Get<int>(_KEY_initEnergy_0_value);
        initEnergy[1].id = txf.Get<int>(_KEY_initEnergy_1_id);
        initEnergy[1].value = txf.Get<int>(_KEY_initEnergy_1_value);
        initEnergy[2].id = txf.Get<int>(_KEY_initEnergy_2_id);
        initEnergy[2].value = txf.Get<int>(_KEY_initEnergy_2_value);
        return true;
    }
}
