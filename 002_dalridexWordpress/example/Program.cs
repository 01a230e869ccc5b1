using System;
using System.Collections.Generic;
using System.Threading;
using dalridex.Wordpress;
using dalridex.Wordpress.Data;

namespace dalridex.Wordpress.Example
{
    /// <summary>
    /// Calls each API call in turn on the blog given (by default the stand-in server) and prints
    /// what came back.
    /// </summary>
    public static class Program
    {
        private static readonly AutoResetEvent done = new AutoResetEvent(false);

        public static void Main(string[] args)
        {
            Wordpress wp = new Wordpress(args.Length > 0 ? args[0] : "http://localhost:8080/");
            wp.info_complete += (item, e) =>
            {
                Info info = item as Info;
                Controller controller = item as Controller;
                Print(info != null
                    ? "info: " + info.Status + ", controllers " + string.Join(", ", info.Controllers)
                    : "controller " + controller.Name + ": " + string.Join(", ", controller.Methods));
            };
            wp.get_recent_posts_complete += (item, e) => PrintPosts("recent posts", (PostList)item);
            wp.get_post_complete += (item, e) => PrintPost("post", ((SinglePost)item).Post);
            wp.get_page_complete += (item, e) => PrintPost("page", ((SinglePage)item).Page);
            wp.get_category_posts_complete += (item, e) => PrintPosts("featured posts", (PostList)item);
            wp.get_date_index_complete += (item, e) => Print("months: " + string.Join(", ", ((DateIndex)item).Permalinks));
            wp.get_category_index_complete += (item, e) => Print("categories: " + string.Join(", ", ((CategoryIndex)item).Categories.ConvertAll(c => c.Title)));
            wp.get_tag_index_complete += (item, e) => Print("tags: " + string.Join(", ", ((TagIndex)item).Tags.ConvertAll(t => t.Title)));
            wp.get_nonce_complete += (item, e) => Print("nonce: " + ((NonceItem)item).Nonce);
            wp.submit_comment_complete += (item, e) => Print("comment " + ((Comment)item).ID + ": " + ((Comment)item).Status);

            Wait(() => wp.info());
            Wait(() => wp.info("core"));
            Wait(() => wp.get_recent_posts(5, 1, "post"));
            Wait(() => wp.get_recent_posts(5, 2, "post"));
            Wait(() => wp.get_post(1));
            Wait(() => wp.get_post("christ-the-redeemer"));
            Wait(() => wp.get_page("about", true));
            Wait(() => wp.get_page("about/contact"));
            Wait(() => wp.get_category_posts("featured", 10, 1, "post"));
            Wait(() => wp.get_date_index());
            Wait(() => wp.get_category_index());
            Wait(() => wp.get_tag_index());
            Wait(() => wp.get_nonce("respond", "submit_comment"));
            Wait(() => wp.submit_comment(1, "Example", "example@example.org", "Thanks for the post"));
            Wait(() => wp.get_post(1));
        }

        /// <summary>
        /// Starts a call and waits for its event.
        /// </summary>
        private static void Wait(Action call)
        {
            call();
            if (!done.WaitOne(10000))
            {
                Console.WriteLine("no answer");
            }
        }

        private static void Print(string text)
        {
            Console.WriteLine(text);
            done.Set();
        }

        private static void PrintPosts(string what, PostList list)
        {
            Print(what + " (" + list.Count + "): " + string.Join(", ", list.Posts.ConvertAll(p => p.Title)));
        }

        private static void PrintPost(string what, Post post)
        {
            List<string> comments = (post.Comments ?? new List<Comment>()).ConvertAll(c => c.Name + ": " + c.Content);
            Print(what + " " + post.ID + " " + post.Title + ": " + post.Content + (comments.Count > 0 ? " | comments: " + string.Join(" | ", comments) : ""));
        }
    }
}
