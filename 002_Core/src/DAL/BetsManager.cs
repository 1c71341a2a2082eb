/*
 * Declares the state of a bets manager: a static shared instance, templates keyed by a long id, an
 * authentication token, a relative templates path and static members for synchronisation.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.DL;
using WebSocketMessageReceivedEventArgs = Core.BL.Managers.BetsManager.WebSocketMessageReceivedEventArgs;
using WebSocketMessageReceivedEventHandler = Core.BL.Managers.BetsManager.WebSocketMessageReceivedEventHandler;

namespace Core.DAL
{
	public partial class BetsManager
	{
		private const string cUrl = "/bets/templates";

		public static double TimeShift { get; set;}

		public BetsSource src;

		public static BetsManager _me = new BetsManager();

		private Dictionary<long, Template> Templates;

		private string _AuthenticationToken;

		private static Task TemplatesAddedWaiter;


		// websocket manager
		public static event WebSocketMessageReceivedEventHandler WebSocketMessageReceivedEvent = async (args) => {};


		/// <summary>
		/// Starts with one free slot, so at most one caller holds it at a time; being static, every
		/// instance shares it.
		/// </summary>
		private static SemaphoreSlim s = new SemaphoreSlim(1);
	}
}
