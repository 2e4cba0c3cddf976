using data;

namespace main
{
	// データ一覧
	public partial class AppData
	{
		public string[] characterSource_;
		public Character[] characters_;
		public ChipModel[] chipModels_;
		public ItemData[] itemData_;
		public InvestData[] investData_;
		public EfficacyData[] efficacyData_;
		public GuideBookData[] guideBookData_;
		public CombinationData[] combinationData_;
		public CustomerZone[] customerZone_;
		public EventData[] eventData_;

		public static string[] talks_;
		public string[] eventMsgs_;
		public string[] newsTexts_;
		public string[] manualTexts_;

		public object[] AdjustDataList (object[] list, int kind)
		{
			throw new System.NotImplementedException ();
		}
	}
}
