/*
 * Turns a web-socket reply into per-event group containers and wraps them in event args. The
 * f.point_id section is read first into a map from event id to championship id, which then gives
 * every event in the f.parent_id and f.value sections its sport type id. Each event's payload goes
 * to _me.a with a cache key and an empty container dictionary to fill, and the filled containers
 * are re-sorted by Order. Any exception is reported through CallError, and the args are still
 * returned with whatever was built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using fastJSON;
using BetsManagerEvents = Core.BL.Managers.BetsManager;

namespace Core.DAL
{
	public partial class BetsManager
	{
        /// <summary>
        /// Обработка ответа по ставкам
        /// </summary>
        /// <param name="tn">Полученное от сервера сообщение</param>
        /// <returns>Поток задания</returns>
        private async Task<BetsManagerEvents.WebSocketMessageReceivedEventArgs> GetSportsAndStuff(WebSocketMessageRawDataReceivedEventArgs tn)
		{
            // Event id to championship id; on duplicates the first id wins, so {"7":[101,102]}
            // gives 101→7 and 102→7.
            Dictionary<long, long> chmpSubMatchLevelIds = new Dictionary<long, long>();
			Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> champEvent = null;
			Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>> groupsContainers = null;

			// StartNew with an async lambda returns a Task<Task>, so the second await is what
			// waits for the inner parsing to finish.
			await await Task.Factory.StartNew(async () =>
			{
				try
				{
					if (BaseParser.HasOptionalAttribute(tn.Reply, f.point_id, typeof(Dictionary<string, object>), f.dbXml))
					{
						Dictionary<string, object> idChampSomething = tn.Reply[f.point_id] as Dictionary<string, object>;
						foreach (KeyValuePair<string, object> keyValuePair in idChampSomething)
						{
							long champId;
							// Non-numeric keys are skipped rather than failing the reply.
							if (!long.TryParse(keyValuePair.Key, out champId)) continue;

							foreach (object sportEvent in keyValuePair.Value as List<object>)
							{
								// Entries that are not long are ignored.
								if (!(sportEvent is long)) continue;
								long longFromObject = (long)sportEvent;
								if (!chmpSubMatchLevelIds.ContainsKey(longFromObject))
									chmpSubMatchLevelIds.Add(longFromObject, champId);
							}
						}
					}

					if (BaseParser.HasOptionalAttribute(tn.Reply, f.parent_id, typeof(Dictionary<string, object>), f.dbXml))
					{
						// Created only when the section exists; otherwise champEvent stays null in
						// the result.
						champEvent = new Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>>();

						Dictionary<string, object> champs = tn.Reply[f.parent_id] as Dictionary<string, object>;
						foreach (KeyValuePair<string, object> keyValuePair in champs)
						{
							long eventId = long.Parse(keyValuePair.Key);
							// Events absent from the point_id map get sport type id 0.
							Championship champ = new Championship(0, f.x, new SportType(chmpSubMatchLevelIds.ContainsKey(eventId) ? chmpSubMatchLevelIds[eventId] : 0, f.sport_type_name));

							Dictionary<long, SportEvent.GroupsContainer> containers = new Dictionary<long, SportEvent.GroupsContainer>();

							SportEvent sportEvent = new SportEvent(eventId, f.g_Text, null, champ);

							string cacheKey = string.Format(f.root_default_text, keyValuePair.Key);
							await BetsManager._me.a(keyValuePair.Value as Dictionary<string, object>, cacheKey, sportEvent, containers, tn);

							// Rebuilt from values sorted by Order and keyed by Id; a duplicate Id
							// throws and ends in the catch below.
							containers = containers.Values.OrderBy(s => s.Order).ToDictionary(s => s.Id);

							champEvent.Add(sportEvent.Id, containers);
						}
					}

					if (BaseParser.HasOptionalAttribute(tn.Reply, f.value, typeof(Dictionary<string, object>), f.dbXml))
					{
						// Same steps as the parent_id section, filling groupsContainers instead.
						groupsContainers = new Dictionary<long, Dictionary<long, SportEvent.GroupsContainer>>();
						Dictionary<string, object> gcKeyValuePair = tn.Reply[f.value] as Dictionary<string, object>;
						foreach (KeyValuePair<string, object> keyValuePair in gcKeyValuePair)
						{
							long eventId = long.Parse(keyValuePair.Key);
							Championship champ = new Championship(0, f.x, new SportType(chmpSubMatchLevelIds.ContainsKey(eventId) ? chmpSubMatchLevelIds[eventId] : 0, f.sport_type_name));

							Dictionary<long, SportEvent.GroupsContainer> containers = new Dictionary<long, SportEvent.GroupsContainer>();

							SportEvent sportEvent = new SportEvent(eventId, f.g_Text, null, champ);

							string cacheKey = string.Format(f.root_default_text, keyValuePair.Key);
							await BetsManager._me.a(keyValuePair.Value as Dictionary<string, object>, cacheKey, sportEvent, containers, tn);

							containers = containers.Values.OrderBy(s => s.Order).ToDictionary(s => s.Id);

							groupsContainers.Add(sportEvent.Id, containers);
						}
					}
				}
				catch (Exception e)
				{
					// Sections already added stay in the result after an error.
					CallError.ProcessNotification(tn.Url, e.Message);
				}
			});

			// Either dictionary may be null here if its section was missing or parsing failed
			// before it was created.
			BetsManagerEvents.WebSocketMessageReceivedEventArgs returnValue = new BetsManagerEvents.WebSocketMessageReceivedEventArgs(groupsContainers, champEvent, tn, tn.Error);
			return returnValue;
		}
	}
}
