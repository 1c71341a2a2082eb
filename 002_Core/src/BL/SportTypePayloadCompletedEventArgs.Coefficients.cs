using System.Collections.Generic;

namespace Core.BL
{
	/// <summary>
	/// Bodies of the coefficient merges declared in SportTypePayloadCompletedEventArgs.Added.cs: the pieces .MarketsMerge
	/// (AddCoefficientsToMains/Extras) and .GroupsContainersMerge (MergeGroupsContainers).
	/// </summary>
	public partial class SportTypePayloadCompletedEventArgs
	{
		partial void FillCoeffsBuffer(Dictionary<long, SportEvent.GroupsContainer> updateTo, Dictionary<long, SportEvent.GroupsContainer> updateFrom)
		{
			MergeGroupsContainers(updateTo, updateFrom);
		}

		partial void AddNewMainCoefficients(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> mains)
		{
			AddCoefficientsToMains(mains);
		}

		partial void AddNewExtraCoefficients(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> extras)
		{
			AddCoefficientsToExtras(extras);
		}
	}
}
