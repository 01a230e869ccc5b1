/*
 * Exercises each call of the Wordpress client, and MainViewModel on top of it, against the server
 * the shared ServerFixture runs over site.json. Every check goes through Call: it builds a fresh
 * client, attaches one handler, starts the call and blocks up to ten seconds before checking the
 * answer's type. The expected IDs, titles and orders all come from site.json, so changing that
 * file means changing these values.
 */
using System;
using System.Linq;
using System.Threading;
using dalridex.Wordpress.Data;
using SolneRio;
using Xunit;

namespace dalridex.Wordpress.Tests
{
    /// <summary>
    /// Each public call of Wordpress against the stand-in blog server and site.json.
    /// </summary>
    public class WordpressTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;

        public WordpressTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// On a new Wordpress for the location (by default the server's), attaches a handler,
        /// starts the call and returns the item of the first event.
        /// </summary>
        private T Call<T>(Action<Wordpress, Event> attach, Action<Wordpress> call, string location = null)
        {
            // A fresh client per call keeps handlers left on the same event by earlier calls from
            // firing.
            Wordpress wp = new Wordpress(location ?? server.Location);
            object result = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            // The handler runs on whatever thread raises the event; done hands the item back to
            // the waiting test thread.
            attach(wp, (item, args) => { result = item; done.Set(); });
            call(wp);
            Assert.True(done.Wait(10000), "no event");
            // IsType fails unless the item is exactly T, so a Controller where an Info was
            // expected fails here.
            return Assert.IsType<T>(result);
        }

        [Fact]
        public void Info_lists_controllers_and_a_controllers_methods()
        {
            Info info = Call<Info>((w, h) => w.info_complete += h, w => w.info());
            Assert.Equal("ok", info.Status);
            // Without a name, info answers with Info; with a name, the same event carries a
            // Controller.
            Assert.Equal(new[] { "core", "respond" }, info.Controllers);
            Controller controller = Call<Controller>((w, h) => w.info_complete += h, w => w.info("respond"));
            Assert.Equal("respond", controller.Name);
            Assert.Equal(new[] { "submit_comment" }, controller.Methods);
        }

        [Fact]
        public void Recent_posts_take_count_and_page()
        {
            PostList list = Call<PostList>((w, h) => w.get_recent_posts_complete += h, w => w.get_recent_posts(2, 2, "post"));
            Assert.Equal(2, list.Count);
            // At two per page, page one holds 12 and 11, so page two starts at 10.
            Assert.Equal(new[] { 10, 9 }, list.Posts.Select(p => p.ID));
        }

        [Fact]
        public void Post_by_id_and_by_slug_keeps_html_in_RawContent()
        {
            Post byId = Call<SinglePost>((w, h) => w.get_post_complete += h, w => w.get_post(1)).Post;
            Assert.Equal("Hello Rio", byId.Title);
            // Content has its tags stripped and its entities decoded, while RawContent keeps the
            // markup.
            Assert.Equal("Welcome to the blog.\nNews from Rio & the phone.", byId.Content);
            Assert.StartsWith("<p>Welcome to the blog.</p>", byId.RawContent);
            Assert.Equal("news", byId.Categories.Single().Slug);
            Post bySlug = Call<SinglePost>((w, h) => w.get_post_complete += h, w => w.get_post("sugarloaf")).Post;
            Assert.Equal(3, bySlug.ID);
            // site.json holds absolute URLs on port 8080, whatever port the server runs on.
            Assert.Equal("http://localhost:8080/images/sugarloaf-150x150.jpg", bySlug.Thumbnail);
        }

        [Fact]
        public void Page_by_path_and_by_id()
        {
            SinglePage child = Call<SinglePage>((w, h) => w.get_page_complete += h, w => w.get_page("about/contact"));
            Assert.Equal("Contact", child.Page.Title);
            // Looked up by ID with the second argument true, the parent comes back as the About
            // page with an ok status.
            SinglePage parent = Call<SinglePage>((w, h) => w.get_page_complete += h, w => w.get_page(20, true));
            Assert.Equal("ok", parent.Status);
            Assert.Equal("About", parent.Page.Title);
        }

        [Fact]
        public void Category_posts_take_count_and_page()
        {
            PostList list = Call<PostList>((w, h) => w.get_category_posts_complete += h, w => w.get_category_posts("featured", 2, 2));
            // The featured posts are 12, 9 and 5, so at two per page the second page holds only 5.
            Assert.Equal(1, list.Count);
            Assert.Equal(5, list.Posts.Single().ID);
        }

        [Fact]
        public void Date_index_lists_months_newest_first()
        {
            DateIndex index = Call<DateIndex>((w, h) => w.get_date_index_complete += h, w => w.get_date_index());
            Assert.Equal(new[] { "http://localhost:8080/2011/12/", "http://localhost:8080/2011/11/", "http://localhost:8080/2011/10/" }, index.Permalinks);
        }

        [Fact]
        public void Category_and_tag_indexes()
        {
            CategoryIndex categories = Call<CategoryIndex>((w, h) => w.get_category_index_complete += h, w => w.get_category_index());
            Assert.Equal(3, categories.Count);
            // Contains checks only that the featured category is among the three, leaving their
            // order open.
            Assert.Contains(categories.Categories, c => c.Slug == "featured" && c.ID == 2);

            TagIndex tags = Call<TagIndex>((w, h) => w.get_tag_index_complete += h, w => w.get_tag_index());
            // Tags, unlike categories, are checked in the order returned.
            Assert.Equal(new[] { "rio", "phone" }, tags.Tags.Select(t => t.Slug));
        }

        [Fact]
        public void Nonce_for_submit_comment()
        {
            NonceItem nonce = Call<NonceItem>((w, h) => w.get_nonce_complete += h, w => w.get_nonce("respond", "submit_comment"));
            Assert.Equal("ok", nonce.Status);
            // Only the presence of a nonce is checked, not any particular value.
            Assert.False(string.IsNullOrEmpty(nonce.Nonce));
        }

        [Fact]
        public void Submitted_comment_shows_on_the_post()
        {
            Comment comment = Call<Comment>((w, h) => w.submit_comment_complete += h, w => w.submit_comment(8, "Bia", "bia@example.org", "Great beans & coffee"));
            Assert.Equal("ok", comment.Status);

            Post post = Call<SinglePost>((w, h) => w.get_post_complete += h, w => w.get_post(8)).Post;
            // Matching on the returned comment ID ties the listed comment to this submission. Its
            // Content keeps the & because Comment, unlike Post, stores text unchanged.
            Assert.Contains(post.Comments, c => c.ID == comment.ID && c.Name == "Bia" && c.Content == "Great beans & coffee");
        }

        [Fact]
        public void Comment_without_a_name_is_refused()
        {
            // The server refuses an empty name but still answers through the event, with Status
            // error.
            Comment comment = Call<Comment>((w, h) => w.submit_comment_complete += h, w => w.submit_comment(8, "", "bia@example.org", "Great beans"));
            Assert.Equal("error", comment.Status);
        }

        [Fact]
        public void Failed_connection_gives_placeholders()
        {
            // ClosedLocation refuses connections, and post lists then come back as one placeholder
            // post instead of an error.
            PostList recent = Call<PostList>((w, h) => w.get_recent_posts_complete += h, w => w.get_recent_posts(), server.ClosedLocation);
            Assert.Equal(1, recent.Count);
            Assert.Equal("Failed to connect", recent.Posts.Single().Title);

            PostList category = Call<PostList>((w, h) => w.get_category_posts_complete += h, w => w.get_category_posts("featured"), server.ClosedLocation);
            // The placeholder for a category list carries a category with the requested slug.
            Assert.Equal("featured", category.Posts.Single().Categories.Single().Slug);

            Info info = Call<Info>((w, h) => w.info_complete += h, w => w.info(), server.ClosedLocation);
            // Calls that do not return a post list answer with their usual type and Status error.
            Assert.Equal("error", info.Status);

            Assert.Equal("error", Call<CategoryIndex>((w, h) => w.get_category_index_complete += h, w => w.get_category_index(), server.ClosedLocation).Status);
            Assert.Equal("error", Call<TagIndex>((w, h) => w.get_tag_index_complete += h, w => w.get_tag_index(), server.ClosedLocation).Status);
            Assert.Equal("error", Call<NonceItem>((w, h) => w.get_nonce_complete += h, w => w.get_nonce("respond", "submit_comment"), server.ClosedLocation).Status);
            Assert.Equal("error", Call<Comment>((w, h) => w.submit_comment_complete += h, w => w.submit_comment(8, "Bia", "bia@example.org", "Hi"), server.ClosedLocation).Status);
        }

        [Fact]
        public void App_view_model_loads_both_pages_and_the_featured_posts()
        {
            MainViewModel model = new MainViewModel(server.Location);
            model.LoadData();
            // PageTwo is requested only after page one's posts were added, so once it holds its
            // post, Items is complete. Featured loads separately and needs its own count.
            Assert.True(SpinWait.SpinUntil(() => model.PageTwo.Count == 1 && model.Featured.Count == 3, 10000));
            // Items keeps server order across the ten posts of page one.
            Assert.Equal(new[] { 12, 11, 10, 9, 8, 7, 5, 4, 3, 2 }, model.Items.Select(p => p.ID));
            Assert.Equal(1, model.PageTwo.Single().ID);
            Assert.Equal(new[] { 12, 9, 5 }, model.Featured.Select(p => p.ID));
        }
    }
}
