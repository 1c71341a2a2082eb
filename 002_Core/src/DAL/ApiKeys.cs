namespace Core.DAL
{
	/// <summary>
	/// Keys of the line cart's replies (the items of a cart list and check list, their systems, the checkout states)
	/// that DAL/CartManager.LineItemsAndStatusParsers.cs reads through this class; each is the member's own name.
	/// </summary>
	public static class ApiKeys
	{
		public const string BettingStatus = "BettingStatus";
		public const string ChampName = "ChampName";
		public const string ColName = "ColName";
		public const string Common = "Common";
		public const string EventActive = "EventActive";
		public const string EventBL_BeginDate = "EventBL_BeginDate";
		public const string EventCV = "EventCV";
		public const string EventId = "EventId";
		public const string EventParentId = "EventParentId";
		public const string ExpressValue = "ExpressValue";
		public const string Group = "Group";
		public const string HalfTimeExpressValue = "HalfTimeExpressValue";
		public const string Id = "Id";
		public const string IsOnlyOrdinar = "IsOnlyOrdinar";
		public const string M2StavOneFormat = "M2StavOneFormat";
		public const string MaximumBet = "MaximumBet";
		public const string MultCount = "MultCount";
		public const string Name = "Name";
		public const string OrdId = "OrdId";
		public const string Position = "Position";
		public const string RequestId = "RequestId";
		public const string StavsCount = "StavsCount";
		public const string SumTypeId = "SumTypeId";
		public const string Symbol = "Symbol";
		public const string Systems = "Systems";
		public const string TimeStamp = "TimeStamp";
		public const string UAExpressValue = "UAExpressValue";
		public const string VariantsCount = "VariantsCount";
	}
}
