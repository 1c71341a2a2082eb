using System.Collections.Generic;

namespace Core.BL
{
	/// <summary>
	/// Members that the other pieces of SportTypePayloadCompletedEventArgs call and none declares.
	/// </summary>
	public partial class SportTypePayloadCompletedEventArgs
	{
		/// <summary>
		/// ModifyDate of the last socket message applied.
		/// </summary>
		public long SocketModifyDate { get; protected set; }

		/// <summary>
		/// Applies one socket message (WebSocketMessageReceived): it enters the buffer, and the buffer's messages that
		/// are newer than the data held are merged in counter order.
		/// </summary>
		void ApplyWebSocketMessage(Managers.BetsManager.WebSocketMessageReceivedEventArgs message)
		{
			AddToWebSocketBuffer(message);
			ProcessWebSocketBuffer();
			SocketModifyDate = message.WebSocketMessageArgs.ModifyDate;
		}

		/// <summary>
		/// The name the app applies a socket message by (BasePayloadCompletedEventArgs' virtual); the message is applied
		/// by WebSocketMessageReceived (Entities.cs). The override in .Protocol reads another protocol and is left out.
		/// </summary>
		public override System.Threading.Tasks.Task ApplyWebSocketChanges(Managers.BetsManager.WebSocketMessageReceivedEventArgs WebSocketMessage)
		{
			return WebSocketMessageReceived(WebSocketMessage);
		}

		// The merges of coefficient containers. Their bodies, in SportTypePayloadCompletedEventArgs.Coefficients.cs, go
		// through the pieces .MarketsMerge (by event) and .GroupsContainersMerge (MergeGroupsContainers).

		partial void FillCoeffsBuffer(Dictionary<long, SportEvent.GroupsContainer> updateTo, Dictionary<long, SportEvent.GroupsContainer> updateFrom);

		partial void AddNewMainCoefficients(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> mains);

		partial void AddNewExtraCoefficients(Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> extras);
	}
}
