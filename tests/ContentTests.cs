/*
 * Exercises categories, articles, uploads, tags and guestbook replies in the admin area, checking
 * both the stored rows and what the public pages then show. Rows are made either through the admin
 * forms or directly with PublicSiteTests helpers and Browser.Sql, and their names carry Id so the
 * tests can find them again. Png is the site's own login image, used as a valid picture upload.
 */
using System.Text.RegularExpressions;

public class ContentTests
{
    static readonly string Id = Guid.NewGuid().ToString("N")[..6];
    /// <summary>
    /// Read from images/login.png, one level above Browser.AppData.
    /// </summary>
    static readonly byte[] Png = File.ReadAllBytes(Path.Combine(Browser.AppData, "..", "images", "login.png"));

    [Fact]
    public async Task CategoriesAreAddedAsATreeEditedAndDeleted()
    {
        var b = await AdminAreaTests.Admin();
        await b.Get("admin/right.aspx?active=cate_add");
        // The rich text editor script must be bound to the info box by its client ID.
        Assert.Contains("K.create('#ctl00_info'", b.Html);
        Assert.Contains("成功！", await b.Click("ctl00$Button1", new() { ["ctl00$cname"] = "顶级" + Id, ["ctl00$info"] = "<p>说明</p>" }));
        long top = (long)Browser.Sql("select cid from category where cname=@p0", "顶级" + Id);
        // Opening cate_add with a cid preselects that category as parent, so the next click
        // creates a child of it.
        Assert.Contains($"<option selected=\"selected\" value=\"{top}\">顶级{Id}", await b.Get($"admin/right.aspx?active=cate_add&cid={top}"));
        await b.Click("ctl00$Button1", new() { ["ctl00$cname"] = "子类" + Id });
        long child = (long)Browser.Sql("select cid from category where cname=@p0 and pcid=@p1", "子类" + Id, top);
        // In the parent list a child follows its parent, indented with two non-breaking spaces and
        // |—.
        Assert.Contains($"<option value=\"{child}\">&#160;&#160;|—子类{Id}", await b.Get("admin/right.aspx?active=cate_add"));
        var list = await b.Get("admin/right.aspx?active=cate_list");
        Assert.Contains($"<b>顶级{Id}</b>", list);
        Assert.Contains($"|—子类{Id}", list);
        Assert.Contains($"<a href='right.aspx?active=cate_edit&cid={child}'>设置</a>", list);
        Assert.Contains($"value=\"子类{Id}\"", await b.Get($"admin/right.aspx?active=cate_edit&cid={child}"));
        Assert.Contains("成功！", await b.Click("ctl00$Button1", new() { ["ctl00$cname"] = "子类改" + Id }));
        Assert.Equal("子类改" + Id, Browser.Sql("select cname from category where cid=@p0", child));
        await b.Get("admin/right.aspx?active=cate_add");
        // types=1 marks a single page. Such categories are left out of the parent list but can
        // still be edited.
        await b.Click("ctl00$Button1", new() { ["ctl00$cname"] = "单页" + Id, ["ctl00$types"] = "1" });
        long page = (long)Browser.Sql("select cid from category where cname=@p0", "单页" + Id);
        await b.Get($"admin/right.aspx?active=cate_edit&cid={page}");
        Assert.Contains("成功！", await b.Click("ctl00$Button1", new() { ["ctl00$cname"] = "单页改" + Id }));
        // Editing must keep types at 1.
        Assert.Equal(1L, Browser.Sql("select types from category where cid=@p0", page));
        // Deletion is a plain GET on cate_del with the cid.
        Assert.Contains("删除成功！", await b.Get($"admin/right.aspx?active=cate_del&cid={child}"));
        Assert.Null(Browser.Sql("select cid from category where cid=@p0", child));
    }

    [Fact]
    public async Task ArticlesAreCheckedAddedListedEditedAndDeleted()
    {
        long cid = PublicSiteTests.Category("内容" + Id);
        var b = await AdminAreaTests.Admin();
        await b.Get($"admin/right.aspx?active=cont_add&cid={cid}");
        Assert.Contains("K.create('#ctl00_ncontent'", b.Html);
        // Each of these stops the save with its own message: category 0, then an empty title, then
        // empty content.
        Assert.Contains("没有选择分类", await b.Click("ctl00$Button1", new() { ["ctl00$cid"] = "0", ["ctl00$ntitle"] = "t", ["ctl00$ncontent"] = "c" }));
        Assert.Contains("标题不能为空", await b.Click("ctl00$Button1", new() { ["ctl00$cid"] = $"{cid}", ["ctl00$ntitle"] = "", ["ctl00$ncontent"] = "c" }));
        Assert.Contains("内容不能为空", await b.Click("ctl00$Button1", new() { ["ctl00$ntitle"] = "t", ["ctl00$ncontent"] = "" }));
        Assert.Contains("成功！", await b.Click("ctl00$Button1", new() { ["ctl00$ntitle"] = "文章" + Id, ["ctl00$ncontent"] = "<p>正文</p>" }));
        long id = (long)Browser.Sql("select newsid from news where ntitle=@p0 and cid=@p1", "文章" + Id, cid);
        // Ten more articles make 11 in the category. With ten per page, the list gets a next link
        // to page=1, which holds one item, so page numbers count from 0.
        for (int i = 0; i < 10; i++) PublicSiteTests.Article(cid, "旧文" + i);
        var list = await b.Get($"admin/right.aspx?active=cont_list&cid={cid}");
        Assert.Contains($"href=\"right.aspx?active=cont_edit&id={id}\"", list);
        Assert.Contains($"active=cont_list&amp;cid={cid}&amp;page=1\">下一页</a>", list);
        Assert.Single(Regex.Matches(await b.Get($"admin/right.aspx?active=cont_list&cid={cid}&page=1"), "active=cont_edit"));
        Assert.Contains($"value=\"文章{Id}\"", await b.Get($"admin/right.aspx?active=cont_edit&id={id}"));
        Assert.Contains("成功！", await b.Click("ctl00$Button1", new() { ["ctl00$ntitle"] = "改文" + Id }));
        // The edited title must reach both the article page and the public list.
        Assert.Contains("<h2>改文" + Id + "</h2>", await b.Get($"view.aspx?id={id}"));
        Assert.Contains(">改文" + Id + "</a>", await b.Get($"list.aspx?cid={cid}"));
        Assert.Contains("成功！", await b.Get($"admin/right.aspx?active=cont_del&id={id}"));
        Assert.Null(Browser.Sql("select newsid from news where newsid=@p0", id));
    }

    [Fact]
    public async Task UploadsSavePicturesAndRefuseOtherTypes()
    {
        var b = await AdminAreaTests.Admin();
        await b.Get("admin/right.aspx?active=cont_add");
        // Posting with event target ctl00$upfile sends the file. The saved path then appears in
        // the img box as /upfile/ with digits before the client file name.
        await b.Post(new(), "ctl00$upfile", upload: ("ctl00$FileUpload1", "pic.png", Png, "image/png"));
        var img = Regex.Match(b.Html, "value=\"(/upfile/\\d+pic\\.png)\" name=\"ctl00\\$img\"").Groups[1].Value;
        // The stored file must match the uploaded bytes exactly.
        Assert.Equal(Png, File.ReadAllBytes(Path.Combine(Browser.AppData, "..", img.TrimStart('/'))));
        await b.Get("admin/right.aspx?active=cate_add");
        // A text file posted through the category form's upload button is refused, and the message
        // names its content type.
        await b.Post(new(), "ctl00$Button2", upload: ("ctl00$FileUpload1", "a.txt", "hello"u8.ToArray(), "text/plain"));
        Assert.Contains("不允许上传text/plain类型的文件", b.Html);
    }

    [Fact]
    public async Task TagsAreAddedEditedAndDeletedAndShowOnHome()
    {
        var b = await AdminAreaTests.Admin();
        await b.Get("admin/right.aspx?active=tag_add");
        // In the DetailsView insert form, ctl02 holds the tag name and ctl03 its content; the post
        // goes to the view's own link target.
        Assert.Contains("添加成功！", await b.Post(new() { ["ctl00$DetailsView1$ctl02"] = "标签" + Id, ["ctl00$DetailsView1$ctl03"] = "<i>x</i>" }, null, b.LinkTarget("ctl00$DetailsView1")));
        long id = (long)Browser.Sql("select id from bq where names=@p0", "标签" + Id);
        await b.Get("admin/right.aspx?active=tag_list");
        await b.PostBack("ctl00$GridView1", "Edit$0");
        Assert.Contains("更新成功！", await b.Post(new() { ["ctl00$DetailsView1$ctl02"] = "<p>公告" + Id + "</p>" }, null, b.LinkTarget("ctl00$DetailsView1")));
        // Tag content is placed on the home page as HTML, not encoded.
        Assert.Contains("<div class=\"notice\"><p>公告" + Id + "</p></div>", await b.Get("index.aspx"));
        // The read-only view, with its edit link, comes on the second 取消.
        await b.Get("admin/right.aspx?active=tag_list");
        await b.PostBack("ctl00$GridView1", "Edit$0");
        await b.PostBack("ctl00$DetailsView1", "Cancel$0");
        await b.PostBack("ctl00$DetailsView1", "Cancel$0");
        Assert.Contains(">更新</a>", await b.PostBack("ctl00$DetailsView1", "Edit$0"));
        var list = await b.Get("admin/right.aspx?active=tag_list");
        // Finds this tag's row by its id cell and takes the index from that row's Delete$ link,
        // since other tags may come before it.
        var row = Regex.Match(list, $"<td>{id}</td>.*?Delete\\$(\\d+)", RegexOptions.Singleline).Groups[1].Value;
        Assert.Contains("删除成功！", await b.PostBack("ctl00$GridView1", "Delete$" + row));
        Assert.Null(Browser.Sql("select id from bq where id=@p0", id));
    }

    [Fact]
    public async Task GuestbookRepliesShowAndDeleteRemoves()
    {
        // Inserted directly, with last_insert_rowid returning the new id.
        long id = (long)Browser.Sql("insert into guest(title, name, content, times, hf) values(@p0, '访客', '你好', '', ''); select last_insert_rowid()", "问候" + Id);
        var b = await AdminAreaTests.Admin();
        await b.Get("admin/right.aspx?active=guest_list");
        await b.PostBack("ctl00$GridView1", "Edit$0");
        // ctl05 in the edit view is the reply box; the reply then shows on the public guestbook
        // under the admin heading.
        Assert.Contains("修改成功！", await b.Post(new() { ["ctl00$DetailsView1$ctl05"] = "回复" + Id }, null, b.LinkTarget("ctl00$DetailsView1")));
        Assert.Contains("<b>管理员回复：<br></b>回复" + Id, await b.Get("guest.aspx"));
        await b.Get("admin/right.aspx?active=guest_list");
        Assert.Contains("删除成功！", await b.PostBack("ctl00$GridView1", "Delete$0"));
        Assert.Null(Browser.Sql("select id from guest where id=@p0", id));
    }
}
