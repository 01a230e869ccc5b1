// Stand-in for a WordPress site with the JSON API plugin: answers `?json=method` requests on
// loopback, every answer computed from the site file and the request, in the plugin's shapes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace WordpressJsonApi
{
    /// <summary>
    /// Serves the posts, pages, categories and tags of a site file. Requests are answered one at a
    /// time, so submitted comments, kept in memory, need no lock.
    /// </summary>
    public class JsonApiServer
    {
        private static readonly Dictionary<string, string[]> Controllers = new Dictionary<string, string[]>
        {
            { "core", new[] { "info", "get_recent_posts", "get_post", "get_page", "get_category_posts", "get_date_index", "get_category_index", "get_tag_index", "get_nonce" } },
            { "respond", new[] { "submit_comment" } }
        };

        private readonly JsonObject site;
        private readonly HttpListener listener = new HttpListener();

        public JsonApiServer(string siteFile)
        {
            site = JsonNode.Parse(File.ReadAllText(siteFile)).AsObject();
        }

        /// <summary>
        /// Starts serving on localhost and 127.0.0.1 at the port.
        /// </summary>
        public void Start(int port)
        {
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    // Stop closed the listener.
                    return;
                }
                byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request.QueryString).ToJsonString());
                context.Response.ContentType = "application/json; charset=UTF-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// The answer to one request, from its query.
        /// </summary>
        private JsonObject Answer(NameValueCollection query)
        {
            string method = query["json"];
            string type = query["post_type"] ?? "post";
            switch (method)
            {
                case "info":
                    string[] methods;
                    if (query["controller"] == null)
                    {
                        return new JsonObject { ["status"] = "ok", ["json_api_version"] = "1.0", ["controllers"] = Strings(Controllers.Keys) };
                    }
                    if (!Controllers.TryGetValue(query["controller"], out methods))
                    {
                        return Error("Unknown controller '" + query["controller"] + "'.");
                    }
                    return new JsonObject { ["status"] = "ok", ["name"] = query["controller"], ["methods"] = Strings(methods) };
                case "get_recent_posts":
                    JsonObject recent = Paged(Items(type), query);
                    recent["count_total"] = Items(type).Count();
                    return recent;
                case "get_post":
                    return Single("post", Find("post", query), false);
                case "get_page":
                    return Single("page", Find("page", query), query["children"] == "true");
                case "get_category_posts":
                    JsonNode category = site["categories"].AsArray().FirstOrDefault(c => (string)c["slug"] == query["slug"]);
                    if (category == null)
                    {
                        return Error("Not found.");
                    }
                    JsonObject answer = Paged(Items(type).Where(p => Slugs(p, "categories").Contains(query["slug"])), query);
                    answer["category"] = category.DeepClone();
                    return answer;
                case "get_date_index":
                    return DateIndex();
                case "get_category_index":
                    return Index("categories");
                case "get_tag_index":
                    return Index("tags");
                case "get_nonce":
                    if (!Controllers.TryGetValue(query["controller"] ?? "", out methods) || !methods.Contains(query["method"]))
                    {
                        return Error("Include a known controller and method in your request.");
                    }
                    // The nonce is five random bytes in hex, made fresh on each call and kept
                    // nowhere, unlike WordPress, whose nonces are derived from the action, the
                    // user and a time window so that they can be verified later.
                    return new JsonObject { ["status"] = "ok", ["controller"] = query["controller"], ["method"] = query["method"], ["nonce"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(5)).ToLowerInvariant() };
                case "submit_comment":
                    return SubmitComment(query);
                default:
                    return Error("Unknown method '" + method + "'.");
            }
        }

        /// <summary>
        /// The posts or pages of the site, newest first; these are the site's own nodes.
        /// </summary>
        private IEnumerable<JsonObject> Items(string type)
        {
            return site["posts"].AsArray().Select(p => p.AsObject()).Where(p => (string)p["type"] == type).OrderByDescending(p => (string)p["date"]);
        }

        /// <summary>
        /// The item named by id (or post_id), else by slug; a page's slug is its path, such as about/contact.
        /// </summary>
        private JsonObject Find(string type, NameValueCollection query)
        {
            string id = query["id"] ?? query["post_id"];
            return Items(type).FirstOrDefault(p => id != null ? p["id"].ToString() == id : PagePath(p) == query["slug"]);
        }

        private string PagePath(JsonObject item)
        {
            int parent = (int?)item["parent"] ?? 0;
            JsonObject up = Items((string)item["type"]).FirstOrDefault(p => (int)p["id"] == parent);
            return (up == null ? "" : PagePath(up) + "/") + (string)item["slug"];
        }

        private JsonObject Single(string key, JsonObject item, bool children)
        {
            if (item == null)
            {
                return Error("Not found.");
            }
            JsonObject post = Render(item);
            if (children)
            {
                post["children"] = new JsonArray(Items("page").Where(p => (int?)p["parent"] == (int)item["id"]).Select(Render).ToArray<JsonNode>());
            }
            return new JsonObject { ["status"] = "ok", [key] = post };
        }

        private JsonObject Paged(IEnumerable<JsonObject> items, NameValueCollection query)
        {
            List<JsonObject> all = items.ToList();
            int count = Number(query["count"], 10);
            int page = Number(query["page"], 1);
            JsonArray posts = new JsonArray(all.Skip((page - 1) * count).Take(count).Select(Render).ToArray<JsonNode>());
            return new JsonObject { ["status"] = "ok", ["count"] = posts.Count, ["pages"] = (all.Count + count - 1) / count, ["posts"] = posts };
        }

        /// <summary>
        /// A post as the API shows it: its categories and tags in full, its comments counted.
        /// </summary>
        private JsonObject Render(JsonObject item)
        {
            JsonObject post = item.DeepClone().AsObject();
            foreach (string kind in new[] { "categories", "tags" })
            {
                List<string> slugs = Slugs(item, kind);
                post[kind] = new JsonArray(site[kind].AsArray().Where(t => slugs.Contains((string)t["slug"])).Select(t => t.DeepClone()).ToArray());
            }
            post["comments"] ??= new JsonArray();
            post["comment_count"] = post["comments"].AsArray().Count;
            return post;
        }

        private JsonObject DateIndex()
        {
            JsonArray permalinks = new JsonArray();
            JsonObject tree = new JsonObject();
            foreach (IGrouping<string, JsonObject> month in Items("post").GroupBy(p => ((string)p["date"]).Substring(0, 7)))
            {
                string year = month.Key.Substring(0, 4);
                permalinks.Add((string)site["url"] + "/" + year + "/" + month.Key.Substring(5) + "/");
                tree[year] ??= new JsonObject();
                tree[year][month.Key.Substring(5)] = month.Count();
            }
            return new JsonObject { ["status"] = "ok", ["permalinks"] = permalinks, ["tree"] = tree };
        }

        private JsonObject Index(string kind)
        {
            JsonArray terms = new JsonArray();
            foreach (JsonNode term in site[kind].AsArray())
            {
                JsonObject copy = term.DeepClone().AsObject();
                copy["post_count"] = Items("post").Count(p => Slugs(p, kind).Contains((string)term["slug"]));
                terms.Add(copy);
            }
            return new JsonObject { ["status"] = "ok", ["count"] = terms.Count, [kind] = terms };
        }

        private JsonObject SubmitComment(NameValueCollection query)
        {
            if (new[] { "post_id", "name", "email", "content" }.Any(f => string.IsNullOrEmpty(query[f])))
            {
                return Error("Please include all required arguments (name, email, content).");
            }
            JsonObject post = Find("post", query);
            if (post == null)
            {
                return Error("Not found.");
            }
            int id = site["posts"].AsArray().SelectMany(p => p["comments"]?.AsArray() ?? new JsonArray()).Select(c => (int)c["id"]).DefaultIfEmpty(0).Max() + 1;
            JsonObject comment = new JsonObject { ["id"] = id, ["name"] = query["name"], ["content"] = query["content"], ["date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            post["comments"] ??= new JsonArray();
            // The comment goes only into the in-memory site object and the site file is never
            // written, so it is gone once the process ends, unlike WordPress, which stores
            // comments in its database.
            post["comments"].AsArray().Add(comment.DeepClone());
            comment["status"] = "ok";
            return comment;
        }

        private static List<string> Slugs(JsonObject item, string kind)
        {
            return item[kind] == null ? new List<string>() : item[kind].AsArray().Select(s => (string)s).ToList();
        }

        private static JsonArray Strings(IEnumerable<string> values)
        {
            return new JsonArray(values.Select(v => (JsonNode)v).ToArray());
        }

        private static int Number(string value, int fallback)
        {
            int number;
            return int.TryParse(value, out number) && number > 0 ? number : fallback;
        }

        private static JsonObject Error(string message)
        {
            return new JsonObject { ["status"] = "error", ["error"] = message };
        }
    }
}
