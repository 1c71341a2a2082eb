// Stand-in for the betting server: the content area (additional menu and its pages, CMS pages, segments, update info,
// allowed regions). Seed: data/content.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Server.Areas
{
	public sealed class Content : IArea
	{
		const long NotFound = 404;

		Dictionary<string, object> seed;

		public void Map(Api api)
		{
			seed = api.Seed.Load("content.json");
			api.Get("getAdditionalMenuPageContent", request => Reply.Ok(Menu()));
			api.Get("getAdditionalMenuPage", request => MenuPage(request.Query("param")));
			api.Get("INTAPI/apigetAdditionalMenuPage", request => Page(request.Query("contentId")));
			api.Get("INTAPI/apigetAccountSegmentList", request => Reply.Ok(new Dictionary<string, object> { { "Data", seed["segments"] }, { "Description", seed["segmentsDescription"] } }));
			api.Get("INTAPI/apigetUpdateInfo", request => UpdateInfo(request.Query("appType"), request.LocalPort));
			api.Get("updates/client.apk", request => Reply.Text("client build " + ((Dictionary<string, object>)Section("updates")["1"])["icResp"]));
			api.Get("INTAPI/api/GeolocationSource/IsAllowedRegion/", IsAllowedRegion);
		}

		Dictionary<string, object> Section(string name)
		{
			return (Dictionary<string, object>)seed[name];
		}

		/// <summary>
		/// The menu items by key: {key: {Name, Order}}.
		/// </summary>
		Dictionary<string, object> Menu()
		{
			return Section("menu").ToDictionary(item => item.Key, item => (object)new Dictionary<string, object>
			{
				{ "Name", ((Dictionary<string, object>)item.Value)["Name"] }, { "Order", ((Dictionary<string, object>)item.Value)["Order"] }
			});
		}

		/// <summary>
		/// What a menu item opens: its type (a CMS page, a link...) and its parameter.
		/// </summary>
		Reply MenuPage(string key)
		{
			object item;
			if (key == null || !Section("menu").TryGetValue(key, out item))
				return Reply.Error(NotFound, "No such menu item: " + key);
			var page = (Dictionary<string, object>)item;
			return Reply.Ok(new Dictionary<string, object> { { "type", page["type"] }, { "param", page["param"] } });
		}

		Reply Page(string contentId)
		{
			object page;
			if (contentId == null || !Section("pages").TryGetValue(contentId, out page))
				return Reply.Error(NotFound, "No such page: " + contentId);
			return Reply.Ok((Dictionary<string, object>)page);
		}

		/// <summary>
		/// The update of an app type: icResp the actual version, bad_files_hash the minimal one that may still run,
		/// url_list where to download it ("{port}" is this server's port).
		/// </summary>
		Reply UpdateInfo(string appType, int port)
		{
			object info;
			if (appType == null || !Section("updates").TryGetValue(appType, out info))
				return Reply.Error(NotFound, "No update info for app type " + appType);
			Dictionary<string, object> reply;
			lock (info)
				reply = new Dictionary<string, object>((Dictionary<string, object>)info);
			reply["url_list"] = ((List<object>)reply["url_list"]).Select(url => ((string)url).Replace("{port}", port.ToString())).ToList();
			return Reply.Ok(reply);
		}

		/// <summary>
		/// A new build of an app type is published (tests reach this through Api.Areas, as the server's operators
		/// would): its actual version and the minimal one that may still run.
		/// </summary>
		public void PublishUpdate(string appType, string actual, string minimal)
		{
			var info = (Dictionary<string, object>)Section("updates")[appType];
			lock (info)
			{
				info["icResp"] = actual;
				info["bad_files_hash"] = minimal;
			}
		}

		/// <summary>
		/// Allowed are the listed countries, and the points inside a listed area (latitude and longitude ranges).
		/// </summary>
		Reply IsAllowedRegion(ApiRequest request)
		{
			Dictionary<string, object> regions = Section("regions");
			bool allowed;
			double latitude, longitude;
			if (request.Query("countryIso") != null)
				allowed = ((List<object>)regions["countries"]).Cast<string>().Contains(request.Query("countryIso"), StringComparer.OrdinalIgnoreCase);
			else if (double.TryParse(request.Query("latitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
				&& double.TryParse(request.Query("longitude"), NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
				allowed = ((List<object>)regions["areas"]).Cast<Dictionary<string, object>>().Any(area =>
					latitude >= Convert.ToDouble(area["latitudeFrom"]) && latitude <= Convert.ToDouble(area["latitudeTo"])
					&& longitude >= Convert.ToDouble(area["longitudeFrom"]) && longitude <= Convert.ToDouble(area["longitudeTo"]));
			else
				return Reply.Error(400, "Neither a country nor a point");
			return Reply.Ok(new Dictionary<string, object> { { "isAllowed", allowed } });
		}
	}
}
