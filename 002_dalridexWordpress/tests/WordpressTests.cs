using System;
using System.Linq;
using System.Threading;
using dalridex.Wordpress.Data;
using Xunit;

namespace dalridex.Wordpress.Tests
{
    /// <summary>
    /// Each public call of Wordpress against the stand-in blog server and site.json.
    /// </summary>
    public class WordpressTests : IClassFixture<ServerFixture>
    {
        private readonly ServerFixture server;
        private readonly Wordpress wp;

        public WordpressTests(ServerFixture server)
        {
            this.server = server;
            wp = new Wordpress(server.Location);
        }

        /// <summary>
        /// Attaches a handler, starts the call and returns the item of the first event.
        /// </summary>
        private static T Call<T>(Action<Event> attach, Action call)
        {
            object result = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            attach((item, args) => { result = item; done.Set(); });
            call();
            Assert.True(done.Wait(10000), "no event");
            return Assert.IsType<T>(result);
        }

        [Fact]
        public void Info_lists_controllers_and_a_controllers_methods()
        {
            Info info = Call<Info>(h => wp.info_complete += h, () => wp.info());
            Assert.Equal("ok", info.Status);
            Assert.Equal(new[] { "core", "respond" }, info.Controllers);

            Wordpress other = new Wordpress(server.Location);
            Controller controller = Call<Controller>(h => other.info_complete += h, () => other.info("respond"));
            Assert.Equal("respond", controller.Name);
            Assert.Equal(new[] { "submit_comment" }, controller.Methods);
        }

        [Fact]
        public void Recent_posts_take_count_and_page()
        {
            PostList list = Call<PostList>(h => wp.get_recent_posts_complete += h, () => wp.get_recent_posts(2, 2, "post"));
            Assert.Equal(2, list.Count);
            Assert.Equal(new[] { 10, 9 }, list.Posts.Select(p => p.ID));
        }

        [Fact]
        public void Post_by_id_and_by_slug_keeps_html_in_RawContent()
        {
            Post byId = Call<SinglePost>(h => wp.get_post_complete += h, () => wp.get_post(1)).Post;
            Assert.Equal("Hello Rio", byId.Title);
            Assert.Equal("Welcome to the blog.\nNews from Rio & the phone.", byId.Content);
            Assert.StartsWith("<p>Welcome to the blog.</p>", byId.RawContent);
            Assert.Equal("news", byId.Categories.Single().Slug);

            Wordpress other = new Wordpress(server.Location);
            Post bySlug = Call<SinglePost>(h => other.get_post_complete += h, () => other.get_post("sugarloaf")).Post;
            Assert.Equal(3, bySlug.ID);
            Assert.Equal("http://localhost:8080/images/sugarloaf-150x150.jpg", bySlug.Thumbnail);
        }

        [Fact]
        public void Page_by_path_and_by_id()
        {
            SinglePage child = Call<SinglePage>(h => wp.get_page_complete += h, () => wp.get_page("about/contact"));
            Assert.Equal("Contact", child.Page.Title);

            Wordpress other = new Wordpress(server.Location);
            SinglePage parent = Call<SinglePage>(h => other.get_page_complete += h, () => other.get_page(20, true));
            Assert.Equal("ok", parent.Status);
            Assert.Equal("About", parent.Page.Title);
        }

        [Fact]
        public void Category_posts_take_count_and_page()
        {
            PostList list = Call<PostList>(h => wp.get_category_posts_complete += h, () => wp.get_category_posts("featured", 2, 2));
            Assert.Equal(1, list.Count);
            Assert.Equal(5, list.Posts.Single().ID);
        }

        [Fact]
        public void Date_index_lists_months_newest_first()
        {
            DateIndex index = Call<DateIndex>(h => wp.get_date_index_complete += h, () => wp.get_date_index());
            Assert.Equal(new[] { "http://localhost:8080/2011/12/", "http://localhost:8080/2011/11/", "http://localhost:8080/2011/10/" }, index.Permalinks);
        }

        [Fact]
        public void Category_and_tag_indexes()
        {
            CategoryIndex categories = Call<CategoryIndex>(h => wp.get_category_index_complete += h, () => wp.get_category_index());
            Assert.Equal(3, categories.Count);
            Assert.Contains(categories.Categories, c => c.Slug == "featured" && c.ID == 2);

            TagIndex tags = Call<TagIndex>(h => wp.get_tag_index_complete += h, () => wp.get_tag_index());
            Assert.Equal(new[] { "rio", "phone" }, tags.Tags.Select(t => t.Slug));
        }

        [Fact]
        public void Nonce_for_submit_comment()
        {
            NonceItem nonce = Call<NonceItem>(h => wp.get_nonce_complete += h, () => wp.get_nonce("respond", "submit_comment"));
            Assert.Equal("ok", nonce.Status);
            Assert.False(string.IsNullOrEmpty(nonce.Nonce));
        }

        [Fact]
        public void Submitted_comment_shows_on_the_post()
        {
            Comment comment = Call<Comment>(h => wp.submit_comment_complete += h, () => wp.submit_comment(8, "Bia", "bia@example.org", "Great beans"));
            Assert.Equal("ok", comment.Status);

            Post post = Call<SinglePost>(h => wp.get_post_complete += h, () => wp.get_post(8)).Post;
            Assert.Contains(post.Comments, c => c.ID == comment.ID && c.Name == "Bia" && c.Content == "Great beans");
        }

        [Fact]
        public void Comment_without_a_name_is_refused()
        {
            Comment comment = Call<Comment>(h => wp.submit_comment_complete += h, () => wp.submit_comment(8, "", "bia@example.org", "Great beans"));
            Assert.Equal("error", comment.Status);
        }

        [Fact]
        public void Failed_connection_gives_placeholders()
        {
            Wordpress closed = new Wordpress(server.ClosedLocation);
            PostList recent = Call<PostList>(h => closed.get_recent_posts_complete += h, () => closed.get_recent_posts());
            Assert.Equal(1, recent.Count);
            Assert.Equal("Failed to connect", recent.Posts.Single().Title);

            PostList category = Call<PostList>(h => closed.get_category_posts_complete += h, () => closed.get_category_posts("featured"));
            Assert.Equal("featured", category.Posts.Single().Categories.Single().Slug);

            Info info = Call<Info>(h => closed.info_complete += h, () => closed.info());
            Assert.Equal("error", info.Status);
        }
    }
}
