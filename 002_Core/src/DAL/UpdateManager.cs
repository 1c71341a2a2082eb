/*
 * Gets update information through one shared instance that holds an UpdateSource. The static async
 * method awaits the source's reply for the given app type and key. The private parser then turns
 * the reply dictionary into GetUpdateInfoCompletedEventArgs. Fields are read only when the call
 * reported no error; otherwise the result carries just that error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Core.BL.Managers;
using Core.DL;

namespace Core.DAL
{
	public class UpdateManager
	{
		static UpdateManager()
		{
            _me = new UpdateManager();
		}

        protected UpdateManager()
		{
			_usUpdate = new UpdateSource();
		}


	    internal static async Task<Core.BL.Managers.UpdateManager.GetUpdateInfoCompletedEventArgs> GetUpdateInfoTaskAsync(CancellationToken token, Core.DL.UpdateSource.AppType appType, string SecretKey)
		{
			return _me.ParseGetUpdateInfo(
				await _me._usUpdate.GetUpdateInfo(token, appType, SecretKey));
		}

		private Core.BL.Managers.UpdateManager.GetUpdateInfoCompletedEventArgs ParseGetUpdateInfo(ApiCallCompletedEventArgs args)
		{
			// A null reply yields a null result rather than empty event arguments.
			if (args == null)
				return null;

			var response = new Core.BL.Managers.UpdateManager.GetUpdateInfoCompletedEventArgs(args.Error);
			if (args.Error == null)
			{
				try
				{
                    const string hashsrc = "src_hash";
				    // Actual and Minimal are read unconditionally, so any exception raised while
				    // reading them skips every later field and lands in the catch below.
				    BaseParser.CheckAttribute(args.Reply, Core.BL.Resources.icResp, typeof(string), hashsrc);
                    response.Actual = args.Reply[Core.BL.Resources.icResp].ToString();

				    const string rejectHash = "bad_files_hash";
				    const string hashname = "hash";
				    BaseParser.CheckAttribute(args.Reply, rejectHash, typeof(string), hashsrc);
				    response.Minimal = args.Reply[rejectHash].ToString();

				    const string integrityCheck = "Integrity";
				    // Both optional keys write to Hash; when a reply holds both, the Integrity
				    // value wins because it is assigned last.
				    if (BaseParser.HasOptionalAttribute(args.Reply, hashname, typeof(string), hashsrc)) response.Hash = args.Reply[hashname].ToString();
                    if (BaseParser.HasOptionalAttribute(args.Reply, integrityCheck, typeof(string), hashsrc)) response.Hash = args.Reply[integrityCheck].ToString();


				    const string hashList = "hash_list";
				    // Each list element is stored as its ToString text, so numeric entries become
				    // strings.
				    if (BaseParser.HasOptionalAttribute(args.Reply, hashList, typeof(List<object>), hashsrc))
                        response.Hashes = (args.Reply[hashList] as List<object>).Select(ul=>ul.ToString()).ToList();

				    const string urlList = "url_list";
				    if (BaseParser.HasOptionalAttribute(args.Reply, urlList, typeof(List<object>), hashsrc))
                        response.Urls = (args.Reply[urlList] as List<object>).Select(ul => ul.ToString()).ToList();
				}
				catch (Exception ex)
				{
					// The failure is logged and recorded on args as a Parse error with code 2, but
					// the caller receives null, so that error does not travel in the returned
					// value.
					Logging.Error(ex.Message);
					args.Error = new CallError(CallError.ErrorTypes.Parse, 2L, args.Url, ex.Message, null, null);
					response = null;
				}
			}
			return response;
		}

		private UpdateSource _usUpdate;
		protected static UpdateManager _me;
	}
}
