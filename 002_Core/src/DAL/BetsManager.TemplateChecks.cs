/*
 * Decides whether the template-add task is idle and whether bet templates must be reloaded, based
 * on the cached language and the reply's "ntime".
 */
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DAL;
using System;
using System.Net.Http;

namespace Core.DAL
{
	public partial class BetsManager
	{
		private static bool is_task_free {
			get {
				if (TemplatesAddedWaiter == null || TemplatesAddedWaiter.IsCompleted) {
					return true;
				}
				if (TemplatesAddedWaiter.Status == TaskStatus.WaitingToRun || TemplatesAddedWaiter.Status == TaskStatus.Running) {
					return false;
				}
				// Created or WaitingForChildrenToComplete counts as free; only
				// WaitingForActivation stays busy.
				return TemplatesAddedWaiter.Status != TaskStatus.WaitingForActivation;
			}
		}

		private static bool check_lang (string lang, DL.ApiCallCompletedEventArgs e)
		{
			bool ret = _me.Templates.Count < 1 || _me._curGetBetTemplates != lang;

			if (!BaseParser.HasOptionalAttribute (e.Reply, "ntime", typeof(long), "gets")) {
				return ret;
			}

			long time = (long)e.Reply["ntime"];

			// Reached only when the reply carries a long "ntime".
			if (ret) {
				return true;
			}

			// Zero means no stored time, so reload; otherwise reload only when the reply is newer.
			if (Template.ntime == 0) {
				return true;
			} else {
				return Template.ntime < time;
			}
		}
	}
}
