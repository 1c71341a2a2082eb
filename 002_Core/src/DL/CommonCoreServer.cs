/*
 * Describes a server endpoint by host, optional port and scheme, plus weight and priority, and
 * converts it to and from a JSON dictionary. The base uses https on 443 as defaults; CoreServer
 * keeps those and CoreWebsocketServer switches to http on 81, and Url and ToString pick up
 * whichever applies through the virtual defaults. Each subclass FromJSON parses through the base
 * and rewraps the result, so a rejected host gives null at every level.
 */
using Core.DAL;
using fastJSON;
using System;
using System.Collections.Generic;

namespace Core.DL
{
	public class CommonCoreServer : ICloneable
	{  
		public string Ip;
		public long? Port;
		public long Priority;
		public long Weight;
		public string Scheme;

		/// <summary>
		/// ToString falls back to this when Port is null; subclasses override it together with
		/// DefaultScheme.
		/// </summary>
		public virtual long DefaultPort { get { return 443; } } 
		public virtual string DefaultScheme { get { return "https"; } } 
		public string Url { get { return String.Format("{0}://{1}", String.IsNullOrEmpty(Scheme) ? DefaultScheme : Scheme, ToString()); } }

		/// <summary>
		/// Copy constructor; the subclass FromJSON methods use it to rewrap a parsed base instance
		/// with their own defaults.
		/// </summary>
		public CommonCoreServer(CommonCoreServer server)
		{
			Ip = server.Ip;
			Port = server.Port;
			Weight = server.Weight;
			Priority = server.Priority;
			Scheme = server.Scheme;
		}

		public CommonCoreServer(string ip, string scheme = null, long? port = null, long weight = 1, long priority = 0)
		{
			Ip = ip;
			Port = port;
			Weight = weight;
			Priority = priority;
			Scheme = scheme;
		}

		/// <summary>
		/// Matches on all five fields, so the same host with a different weight or priority is
		/// unequal, and a null Port only equals a null Port. The runtime type is not compared, so a
		/// CoreServer and a CoreWebsocketServer with equal fields are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			CommonCoreServer other = obj as CommonCoreServer;
			if (other == null) return false;
			if ((obj as CommonCoreServer).Ip != Ip) return false;
			if ((obj as CommonCoreServer).Port != Port) return false;
			if ((obj as CommonCoreServer).Scheme != Scheme) return false;
			if ((obj as CommonCoreServer).Weight != Weight) return false;
			if ((obj as CommonCoreServer).Priority != Priority) return false;
			return true;
		}

		/// <summary>
		/// Port is omitted when null and Scheme when null or empty, so reading this output back
		/// restores those as unset and the defaults apply again.
		/// </summary>
		public string ToJSON()
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			json.Add("Ip", Ip);
			json.Add("Weight", Weight);
			json.Add("Priority", Priority);
			if (Port != null)
				json.Add("Port", Port.Value);
			if (!String.IsNullOrEmpty(Scheme))
				json.Add("Scheme", Scheme);
			return JSON.ToJSON(json);
		}

		public override string ToString()
		{
			return (Port != null) ?
				String.Format("{0}:{1}", Ip, Port.Value) :
				String.Format("{0}:{1}", Ip, DefaultPort);
		}

		/// ICloneable

		public object Clone()
		{
			return MemberwiseClone();
		}

		/// static methods

		public static CommonCoreServer FromJSON(object jsonObject)
		{
			// Ip must be present as a string; each optional attribute below is read only when
			// HasOptionalAttribute reports it with the expected type.
			BaseParser.CheckAttribute(jsonObject, "Ip", typeof(string), "server");
			string ip = Convert.ToString((jsonObject as Dictionary<string, object>)["Ip"]); 
			long weight = 1;
			if (BaseParser.HasOptionalAttribute(jsonObject, "Weight", typeof(long), "server"))
				weight = (long)(jsonObject as Dictionary<string, object>)["Weight"];

			// A missing priority becomes 1 here, while the constructor default is 0.
			long priority = 1;
			if (BaseParser.HasOptionalAttribute(jsonObject, "Priority", typeof(long), "server"))
				priority = (long)(jsonObject as Dictionary<string, object>)["Priority"];

			long? port = null;
			if (BaseParser.HasOptionalAttribute(jsonObject, "Port", typeof(long), "server"))
				port = (long)(jsonObject as Dictionary<string, object>)["Port"];

			string scheme = null;
			if (BaseParser.HasOptionalAttribute(jsonObject, "Scheme", typeof(string), "server"))
				scheme = Convert.ToString((jsonObject as Dictionary<string, object>)["Scheme"]);

			CommonCoreServer server = null;
			// Only IPv4 literals and DNS names are accepted; an IPv6 address or an unrecognised
			// host returns null instead of throwing.
			if (Uri.CheckHostName(ip) == UriHostNameType.IPv4 || Uri.CheckHostName(ip) == UriHostNameType.Dns)
				server = new CommonCoreServer(ip, scheme, port, weight, priority);

			return server;
		}
	}


	public class CoreServer : CommonCoreServer
	{
		public override long DefaultPort { get { return 443; } } 
		public override string DefaultScheme { get { return "https"; } } 

		public CoreServer(CommonCoreServer server) : base(server)
		{
		}

		public CoreServer(string ip, string scheme = null, long? port = null, long weight = 1, long priority = 0) : base(ip, scheme, port, weight, priority)
		{
		}

		public new static CoreServer FromJSON(object jsonObject)
		{
			CommonCoreServer server = CommonCoreServer.FromJSON(jsonObject);
			if (server != null)
			{
				return new CoreServer(server);
			}
			return null;
		}
			
		/// <summary>
		/// Also hides the base method; ICloneable.Clone on a CoreServer also returns a
		/// CoreServer.
		/// </summary>
		public new object Clone()
		{
			return new CoreServer(Ip, Scheme, Port, Weight, Priority);
		}

	}


	public class CoreWebsocketServer : CommonCoreServer
	{
		/// <summary>
		/// Websocket endpoints use plain http on port 81 when no Scheme or Port is set.
		/// </summary>
		public override long DefaultPort { get { return 81; } } 
		public override string DefaultScheme { get { return "http"; } } 

		public CoreWebsocketServer(CommonCoreServer server) : base(server)
		{
		}

		public CoreWebsocketServer(string ip, string scheme = null, long? port = null, long weight = 1, long priority = 0) : base(ip, scheme, port, weight, priority)
		{
		}

		public new static CoreWebsocketServer FromJSON(object jsonObject)
		{
			CommonCoreServer server = CommonCoreServer.FromJSON(jsonObject);
			if (server != null)
			{
				return new CoreWebsocketServer(server);
			}
			return null;
		}

		/// <summary>
		/// Hides the base method; ICloneable.Clone also returns a CoreWebsocketServer.
		/// </summary>
		public new object Clone()
		{
			return new CoreWebsocketServer(Ip, Scheme, Port, Weight, Priority);
		}
	}

}
