namespace SkillSystem
{
    /// <summary>
    /// One row of the buff group table, keyed by groupId alone, with ten fixed skill id columns.
    /// </summary>
    internal class SpellBuffGroupDesc
    {
        public int groupId {get;protected set;}


        public int isTest {get;protected set;}


        public int num {get;protected set;}


        public int[] spellId {get;protected set;}


        public static readonly string _KEY_groupId = "groupId";
        public static readonly string _KEY_isTest = "isTest";
        public static readonly string _KEY_num = "num";
        public static readonly string _KEY_spellId_10_0 = "spellId_10_0";
        public static readonly string _KEY_spellId_10_1 = "spellId_10_1";
        public static readonly string _KEY_spellId_10_2 = "spellId_10_2";
        public static readonly string _KEY_spellId_10_3 = "spellId_10_3";
        public static readonly string _KEY_spellId_10_4 = "spellId_10_4";
        public static readonly string _KEY_spellId_10_5 = "spellId_10_5";
        public static readonly string _KEY_spellId_10_6 = "spellId_10_6";
        public static readonly string _KEY_spellId_10_7 = "spellId_10_7";
        public static readonly string _KEY_spellId_10_8 = "spellId_10_8";
        public static readonly string _KEY_spellId_10_9 = "spellId_10_9";

        /// <summary>
        /// The array always has ten slots, one for each spellId_10_N column, so ReadItem can index
        /// 0 to 9 directly.
        /// </summary>
        public SpellBuffGroupDesc()
        {
            {spellId =new int[10];}
        }

        public int GetKey1()
        {
            return groupId;
        }

        public bool ReadItem(Sog.TabTextFile txf, bool readKeyOnly)
        {
            groupId = txf.Get<int>(_KEY_groupId);

            // With readKeyOnly only groupId is filled; the other fields keep their defaults and
            // the spellId slots stay 0.
            if (readKeyOnly) return true;
            isTest = txf.Get<int>(_KEY_isTest);
            num = txf.Get<int>(_KEY_num);
            // Column N goes to spellId[N], so a column renamed here must also be renamed in its
            // key constant.
            spellId[0] = txf.Get<int>(_KEY_spellId_10_0);
            spellId[1] = txf.Get<int>(_KEY_spellId_10_1);
            spellId[2] = txf.Get<int>(_KEY_spellId_10_2);
            spellId[3] = txf.Get<int>(_KEY_spellId_10_3);
            spellId[4] = txf.Get<int>(_KEY_spellId_10_4);
            spellId[5] = txf.Get<int>(_KEY_spellId_10_5);
            spellId[6] = txf.Get<int>(_KEY_spellId_10_6);
            spellId[7] = txf.Get<int>(_KEY_spellId_10_7);
            spellId[8] = txf.Get<int>(_KEY_spellId_10_8);
            spellId[9] = txf.Get<int>(_KEY_spellId_10_9);

            return true;
        }
    }
}
