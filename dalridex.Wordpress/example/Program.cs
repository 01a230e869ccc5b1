/*
 * Walks a Wordpress client through each API call, one at a time, against the blog location in
 * args[0] or a local default. Every completion handler prints through Print, which sets the shared
 * AutoResetEvent. Wait starts a call and blocks on that event, so each call begins only after the
 * previous one printed or ten seconds passed. Handlers are attached once, before the first call,
 * and serve every later call that raises the same event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using dalridex.Wordpress;
using dalridex.Wordpress.Data;

namespace dalridex.Wordpress.Example
{
    /// <summary>
    /// Calls each API call in turn on the blog given (by default the stand-in server), waits for
    /// its event and prints what came back.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Auto-reset, so each Set releases one WaitOne and then resets itself.
        /// </summary>
        private static readonly AutoResetEvent done = new AutoResetEvent(false);

        public static void Main(string[] args)
        {
            Wordpress wp = new Wordpress(args.Length > 0 ? args[0] : "http://localhost:8080/");
            // info() and info(name) share info_complete: the first answers with an Info listing
            // controllers, the second with a Controller, so the handler branches on the item's
            // type.
            wp.info_complete += (item, e) => Print(item is Info
                ? "controllers: " + Join(((Info)item).Controllers)
                : "methods of " + ((Controller)item).Name + ": " + Join(((Controller)item).Methods));
            wp.get_recent_posts_complete += (item, e) => Print("recent posts: " + Join(((PostList)item).Posts.Select(p => p.Title)));
            wp.get_post_complete += (item, e) => PrintPost(((SinglePost)item).Post);
            wp.get_page_complete += (item, e) => PrintPost(((SinglePage)item).Page);
            wp.get_category_posts_complete += (item, e) => Print("featured posts: " + Join(((PostList)item).Posts.Select(p => p.Title)));
            wp.get_date_index_complete += (item, e) => Print("months: " + Join(((DateIndex)item).Permalinks));
            wp.get_category_index_complete += (item, e) => Print("categories: " + Join(((CategoryIndex)item).Categories.Select(c => c.Title)));
            wp.get_tag_index_complete += (item, e) => Print("tags: " + Join(((TagIndex)item).Tags.Select(t => t.Title)));
            wp.get_nonce_complete += (item, e) => Print("nonce: " + ((NonceItem)item).Nonce);
            wp.submit_comment_complete += (item, e) => Print("comment status: " + ((Comment)item).Status);

            Wait(() => wp.info());
            Wait(() => wp.info("core"));
            Wait(() => wp.get_recent_posts(5, 1, "post"));
            Wait(() => wp.get_recent_posts(5, 2, "post"));
            Wait(() => wp.get_post(1));
            // Lookups by ID and by slug answer through the same get_post_complete handler.
            Wait(() => wp.get_post("christ-the-redeemer"));
            Wait(() => wp.get_page("about", true));
            Wait(() => wp.get_page("about/contact"));
            Wait(() => wp.get_category_posts("featured", 10, 1, "post"));
            Wait(() => wp.get_date_index());
            Wait(() => wp.get_category_index());
            Wait(() => wp.get_tag_index());
            Wait(() => wp.get_nonce("respond", "submit_comment"));
            Wait(() => wp.submit_comment(1, "Example", "example@example.org", "Thanks for the post"));
            // Fetching post 1 again after submitting lets its printed comments show the new
            // comment when the server accepted it.
            Wait(() => wp.get_post(1));
        }

        private static void Wait(Action call)
        {
            call();
            // Ten seconds without a Print counts as no answer, and the program moves on to the
            // next call anyway.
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

        private static void PrintPost(Post post)
        {
            // Content here is the tag-stripped text, not the raw HTML.
            Print(post.ID + " " + post.Title + ": " + post.Content + " | comments: " + Join(post.Comments.Select(c => c.Name + ": " + c.Content)));
        }

        private static string Join(IEnumerable<string> values)
        {
            return string.Join(", ", values);
        }
    }
}
