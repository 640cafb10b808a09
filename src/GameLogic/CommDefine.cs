using System.Security.Cryptography;

namespace GameLogic
{
	static class CommDefine
	{
		public static uint MagicNpcObjID = 1000000;
		public static uint DmgCalcNpcObjID = 1000001;
		public static int MagicPropId = 10001;
		public static int MagicFeatureId = 1002;
		public static int CommanderLineUpPos = 5;
		/// <summary>
		/// CommanderPropId and CommanderFeatureId hold the same values as the Magic pair.
		/// </summary>
		public static int CommanderPropId = 10001;
		public static int CommanderFeatureId = 1002;
	}
}
