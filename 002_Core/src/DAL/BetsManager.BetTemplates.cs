/*
 * Requests the bet templates for the current language and parses the reply into an index of
 * Template objects keyed by id, which then replaces the manager's Templates.
 * GetBetTemplatesInternal sends the request. When the request succeeds, GetBetTemplates runs the
 * parser on a worker task and then drops the reply. The parser reads three parts in order: the
 * main "templates" map, the "updated" entries that override output translations, and the "data"
 * groups. It also writes the static Template.ntime and rebuilds the static
 * Template.VisualGroupsData. Each entry is parsed in its own try block, so a bad entry is reported
 * and skipped without losing the others.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core.BL;
using Core.BL.Managers;
using Core.DL;
using GetSportsCompletedEventArgs = Core.BL.Managers.BetsManager.GetSportsCompletedEventArgs;

namespace Core.DAL
{
    public partial class BetsManager
    {

        //////////////////////////////////////////////////////////
        // GetBetTemplates
        //////////////////////////////////////////////////////////

        private static void GetPreTemplatesFromJSON(ApiCallCompletedEventArgs e, Dictionary<long, Template> templateIndex)
        {
            // Fills the index the caller passes in. Only code outside the per-entry try blocks can
            // throw out of this method, and GetBetTemplates catches that, logs it and returns an
            // empty index.
            Dictionary<string, object> json = e.Reply;
            #region Templates GetAll

            // 'timestamp': <timestamp когда был послед апдейт>
            if (json.HasOptionalAttribute("timestamp", typeof(long)))
                Template.ntime = (long) json["timestamp"];

            // { 'id': {'visual_groups': ... - список id групп событий или нет если нет
            //          'translates': <dict> подписи}, ...} // Список с неизменяемой частью данных
            BaseParser.CheckAttribute(json, "templates", typeof (Dictionary<string, object>));
            // Any failure inside one entry, such as a non-numeric key or a wrong attribute type,
            // goes to CallError.ProcessNotification with the request URL. The loop then moves on
            // to the next entry.
            foreach (var template in json["templates"] as Dictionary<string, object>)
            {
                try
                {
                    string pref = string.Format("Parse Templates/templates '{0}'",
                        template.Key);
                    // An entry without a "visual_groups" list is skipped silently. The two
                    // translation maps are optional and stay null when absent.
                    if (template.Value.HasOptionalAttribute("visual_groups", typeof (List<object>),
                        pref))
                    {
                        Dictionary<string, object> translates = null;
                        Dictionary<string, object> templates = null;
                        if (
                            template.Value.HasOptionalAttribute("name_translates",
                                typeof (Dictionary<string, object>),
                                pref))
                            translates =
                                (template.Value as Dictionary<string, object>)["name_translates"]
                                    as
                                    Dictionary
                                        <string, object>;
                        if (
                            template.Value.HasOptionalAttribute("output_template_translates",
                                typeof (Dictionary<string, object>),
                                pref))
                            templates =
                                (template.Value as Dictionary<string, object>)["output_template_translates"]
                                    as
                                    Dictionary<string, object>;

                        // long.Parse throws on a key like "abc", and the catch below handles it.
                        var tpl = new Template(long.Parse(template.Key),
                            (template.Value as Dictionary<string, object>)["visual_groups"]
                                as
                                List<object>, translates, templates);
                        // Add throws when two keys parse to the same number. For example, "1" and
                        // "01" both give id 1, so the second one is reported and dropped.
                        templateIndex.Add(tpl.Id, tpl);
                    }
                }
                catch (Exception ex)
                {
                    CallError.ProcessNotification(e.Url, ex.Message);
                }
            }
            // { 'id': {'output_template_translates': <dict>}, ...} // Список с изменяемой частью данных
            // Необязательный параметр
            if (json.HasOptionalAttribute("updated", typeof (Dictionary<string, object>)))
            {
                // Entries under "updated" go into the same index as the main templates; an id that
                // appears in both replaces the main entry, keeping its visual groups and name
                // translations with the updated output translations.
                foreach (var template in json["updated"] as Dictionary<string, object>)
                {
                    try
                    {
                        string pref = string.Format("Parse Templates/templates '{0}'",
                            template.Key);
                        if (template.Value.HasOptionalAttribute("output_template_translates",
                            typeof (Dictionary<string, object>), pref))
                        {
                            // These entries carry only output translations, so the visual groups
                            // and name translations come from the main template, or are null.
                            long id = long.Parse(template.Key);
                            // An updated entry keeps its null groups and names unless the id is
                            // already indexed and the raw main entry exists. That happens only
                            // when the main entry parsed with visual_groups.
                            List<object> groups = null;
                            Dictionary<string, object> names = null;
                            object baseValue;
                            var baseTpl = (json["templates"] as Dictionary<string, object>).TryGetValue(template.Key, out baseValue)
                                ? baseValue as Dictionary<string, object>
                                : null;
                            if (templateIndex.ContainsKey(id) && baseTpl != null)
                            {
                                object v;
                                // If the raw value has another type, "as" gives null, so the field
                                // ends up null rather than throwing.
                                if (baseTpl.TryGetValue("visual_groups", out v))
                                    groups = v as List<object>;
                                if (baseTpl.TryGetValue("name_translates", out v))
                                    names = v as Dictionary<string, object>;
                            }
                            var tpl = new Template(id, groups, names,
                                (template.Value as Dictionary<string, object>)["output_template_translates"]
                                    as Dictionary
                                        <string, object>);
                            // The indexer assignment replaces an existing entry or adds a new one.
                            // Unlike Add, it does not throw when the id is already present.
                            templateIndex[tpl.Id] = tpl;
                        }
                    }
                    catch (Exception ex)
                    {
                        CallError.ProcessNotification(e.Url, ex.Message);
                    }
                }
            }

            #endregion

            #region Groups

            /*{'data': { 
  'id': { 
   'title': 'ButtonLabel', // название кнопки на верхней вкладке
   'template': <id> // id шаблона событий
  }
 }
}*/
            if (json.HasOptionalAttribute("data", typeof (Dictionary<string, object>)))
            {
                // The shared group table is cleared only when a "data" map is present. Without
                // one, groups from an earlier call stay in place.
                Template.VisualGroupsData.Clear();
                foreach (var group in json["data"] as Dictionary<string, object>)
                {
                    try
                    {
                        string pref = string.Format("Parse Groups/data '{0}'", group.Key);
                        long id;
                        long template;
                        string title;

                        // The group id comes from the key. The title must be a string and the
                        // template must be a long, or the group is reported and skipped.
                        id = long.Parse(group.Key);

                        BaseParser.CheckAttribute(group.Value, "title", typeof (string), pref);
                        title = Convert.ToString((group.Value as Dictionary<string, object>)["title"]);


                        BaseParser.CheckAttribute(group.Value, "template", typeof (long), pref);
                        template = (long) (group.Value as Dictionary<string, object>)["template"];

                        // Add throws for keys that parse to the same id, such as "7" and "07". The
                        // later one is then reported and left out.
                        Template.VisualGroupsData.Add(id, new BL.VisualGroup(id, title, template));
                    }
                    catch (Exception ex)
                    {
                        CallError.ProcessNotification(e.Url, ex.Message);
                    }
                }
            }

            #endregion
        }

        private static async Task<Dictionary<long, Template>> GetBetTemplates(ApiCallCompletedEventArgs e)
        {
			try
			{
				var templateIndex = new Dictionary<long, Template>();
				// Parsing runs on the thread pool. Any exception it throws is rethrown here at the
				// await and caught below.
				await Task.Factory.StartNew(() => GetPreTemplatesFromJSON(e, templateIndex));
				return templateIndex;
			}
			catch (Exception exception)
			{
				Logging.Error(exception.Message);
				// On failure the caller gets an empty index rather than null, so Templates ends up
				// empty.
				return new Dictionary<long, Template>();
			}
			finally
			{
				// The reply is dropped whether parsing succeeded or failed, so the parsed JSON is
				// no longer held through e.
				e.Reply = null;
			}
        }

        public static async Task GetBetTemplatesInternal(string cur)
        {
            string url = "templates";
            // The language parameter for the current language is appended to the "templates"
            // endpoint.
            url += _me.src.GetLangUrlParam(LanguageMapper.CurrentLanguage, true);
            ApiCallCompletedEventArgs reply = await _me.src.GetApiRequestTask(url, CancellationToken.None, null, null, 0, false);
            // When the request fails, both Templates and _curGetBetTemplates keep their previous
            // values.
            if (reply.Error == null)
            {
                _me.Templates = await GetBetTemplates(reply);
                // cur is recorded only after Templates has been replaced, even if parsing produced
                // an empty index.
                _me._curGetBetTemplates = cur;
            }
        }

	}
}
