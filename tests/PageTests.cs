/*
 * End-to-end tests of the WeiXin management pages. They run over HTTP against the one running Site
 * that the "site" collection shares. Each test clears and refills the tables it reads, because all
 * tests use one database. A test fetches a page, posts its form back with Site.Post the way a
 * browser would, and then checks both the returned HTML and the rows, read through sqlite3.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Classes in one xUnit collection do not run in parallel with each other, which keeps these
/// shared-database tests from interfering.
/// </summary>
[Collection("site")]
public class GateTests(Site site)
{
    /// <summary>
    /// The anonymous client sends no Authorization header, so each page must answer 401 with a
    /// Basic challenge. site.Get then uses the signed-in client and asserts 200.
    /// </summary>
    [Fact]
    public void EveryPageRefusesARequestWithoutAnAdminAndServesTheAdmin()
    {
        using var anonymous = new HttpClient();
        foreach (string page in new[] { "Default.aspx", "AddWx.aspx", "QrCodeManage.aspx", "wxApi.aspx" })
        {
            var response = anonymous.GetAsync(site.Url(page)).Result;
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.StartsWith("Basic", response.Headers.WwwAuthenticate.ToString());
        }
        Assert.Contains("自动回复列表", site.Get("Default.aspx"));
    }
}

[Collection("site")]
public class DefaultTests(Site site)
{
    /// <summary>Empties the table, adds the replies and returns their IDs.</summary>
    string[] Replies(params string[] rows)
    {
        site.Sql("DELETE FROM wxMsg");
        foreach (string row in rows)
            site.Sql("INSERT INTO wxMsg (Type, GetType, MsgType, Keys, Content, Title) VALUES (" + row + ")");
        return site.Sql("SELECT ID FROM wxMsg ORDER BY ID").Split('\n');
    }

    [Fact]
    public void ListPagesTwoRowsAPage()
    {
        // Three rows with txtPage=2: the first page must report 3 rows in total and show first but
        // not third. Its next link must carry the page size and every filter parameter.
        Replies("0, 'text', 'text', 'k1', 'first', ''", "0, 'text', 'text', 'k2', 'second', ''", "0, 'text', 'text', 'k3', 'third', ''");
        string page = site.Get("Default.aspx?txtPage=2");
        Assert.Contains("<span id=\"Allnum\">3</span>", page);
        Assert.Contains("<span id=\"PageSize\">2</span>", page);
        Assert.Contains("<a href=?Currentpage=2&txtPage=2&type=&Types=&GType=&MType=>下一页</a>", page);
        Assert.Contains("<option value=\"2\">2</option>", page);
        Assert.Contains("first", page);
        Assert.DoesNotContain("third", page);
        // Currentpage=2 with the same size holds only the third row and reports page 2.
        string last = site.Get("Default.aspx?Currentpage=2&txtPage=2&type=");
        Assert.Contains("third", last);
        Assert.DoesNotContain("first", last);
        Assert.Contains("<span id=\"Nowpage\">2</span>", last);

        // Posting the page-size box as the event target must return the view to page 1. The test
        // expects PageSize to read 3 afterwards.
        string resized = site.Post("Default.aspx?Currentpage=2&txtPage=2&type=", last, ("__EVENTTARGET", "txtPage"), ("txtPage", "1"));
        Assert.Contains("<span id=\"PageSize\">3</span>", resized);
        Assert.Contains("<span id=\"Nowpage\">1</span>", resized);
    }

    [Fact]
    public void CodeLinksFilterTheList()
    {
        // The rows differ in Type, GetType and MsgType in turn, so each filter below matches
        // exactly one row, identified by its Keys cell.
        Replies("1, 'text', 'text', 'site', 'a', ''", "0, 'location', 'text', 'where', 'b', ''", "0, 'text', 'music', 'song', 'c', 'tune'");
        var filters = new[] { ("Types=1", "site"), ("GType=location", "where"), ("MType=music", "song") };
        foreach (var (query, keys) in filters)
        {
            string page = site.Get("Default.aspx?" + query);
            Assert.Contains("<span id=\"Allnum\">1</span>", page);
            Assert.Contains("<td>" + keys + "</td>", page);
        }
        // MType=text matches two rows. Following the 下一页 link taken from the HTML must still count
        // 2, which shows the filter is kept in the link.
        string first = site.Get("Default.aspx?MType=text&txtPage=1");
        string next = site.Get("Default.aspx" + Regex.Match(first, "<a href=(\\?[^>]*)>下一页").Groups[1].Value);
        Assert.Contains("<span id=\"Allnum\">2</span>", next);
    }

    [Fact]
    public void RowDeleteRemovesThatReply()
    {
        string[] ids = Replies("0, 'text', 'text', 'keep', 'a', ''", "0, 'text', 'text', 'gone', 'b', ''");
        string page = site.Get("Default.aspx");
        // The event target names one row's delete link. The assertion fixes it as the row of the
        // second-inserted reply.
        string answer = site.Post("Default.aspx", page, ("__EVENTTARGET", "Repeater1$ctl01$lbtnDel"));
        Assert.Contains("删除成功", answer);
        Assert.Equal(ids[0], site.Sql("SELECT group_concat(ID) FROM wxMsg"));
    }

    [Fact]
    public void BulkDeleteRemovesTheCheckedReplies()
    {
        string[] ids = Replies("0, 'text', 'text', 'a', 'a', ''", "0, 'text', 'text', 'b', 'b', ''", "0, 'text', 'text', 'c', 'c', ''");
        string page = site.Get("Default.aspx");
        // The fetched page has no checked boxes, so Post sends no Btchk values and the
        // nothing-selected message must appear.
        Assert.Contains("未选中任何内容", site.Post("Default.aspx", page, ("Button1", "批量删除")));
        // Btchk is sent twice as repeated form fields, once for each checked ID.
        string answer = site.Post("Default.aspx", page, ("Btchk", ids[0]), ("Btchk", ids[2]), ("Button1", "批量删除"));
        Assert.Contains("批量删除成功", answer);
        Assert.Equal(ids[1], site.Sql("SELECT group_concat(ID) FROM wxMsg"));
    }
}

[Collection("site")]
public class AddWxTests(Site site)
{
    [Fact]
    public void AddsATextAndAMusicReply()
    {
        site.Sql("DELETE FROM wxMsg");
        string form = site.Get("AddWx.aspx");
        Assert.Contains("<span id=\"TxtNames\">添加</span>", form);
        string saved = site.Post("AddWx.aspx", form, ("TxtKeys", "hello"), ("TxtContent", "hi there"), ("Button1", "保存"));
        Assert.Contains("添加成功", saved);

        // The drMsgType postback re-renders the form with a music URL box in place of the content
        // box. The next save posts from that page.
        string music = site.Post("AddWx.aspx", site.Get("AddWx.aspx"), ("__EVENTTARGET", "drMsgType"), ("drMsgType", "music"));
        Assert.Contains("id=\"txtMusicUrl\"", music);
        Assert.DoesNotContain("id=\"TxtContent\"", music);
        Assert.Contains("添加成功", site.Post("AddWx.aspx", music, ("TxtKeys", "song"), ("txtMusicUrl", "http://m.example/a.mp3"), ("Button1", "保存")));

        // sqlite3 joins columns with | and rows with newlines. The coalesce shows Content for the
        // text reply, whose ObjUrl is null, and the URL for the music reply, which stores it in
        // ObjUrl.
        Assert.Equal("0|text|text|hello|hi there\n0|text|music|song|http://m.example/a.mp3", site.Sql("SELECT Type, GetType, MsgType, Keys, coalesce(ObjUrl, Content) FROM wxMsg ORDER BY ID"));
        string list = site.Get("Default.aspx");
        Assert.Contains("<td>hello</td>", list);
        Assert.Contains("<td>song</td>", list);
    }

    [Fact]
    public void EditingANewsReplyShowsItAndUpdatesThatRow()
    {
        site.Sql("DELETE FROM wxMsg");
        // A second row is present so the test can show that saving changes only the edited ID.
        site.Sql("INSERT INTO wxMsg (Type, GetType, MsgType, Keys, Content, Title, ObjUrl, LinkUrl) VALUES (0, 'text', 'text', 'other', 'x', '', '', ''), (0, 'text', 'news', 'nw', 'body', 'Old title', 'http://p.example/1.jpg', 'http://l.example/')");
        string id = site.Sql("SELECT ID FROM wxMsg WHERE Keys = 'nw'");
        Assert.Contains("<a href='AddWx.aspx?ID=" + id + "'>", site.Get("Default.aspx"));

        string form = site.Get("AddWx.aspx?ID=" + id);
        Assert.Contains("value=\"Old title\"", form);
        Assert.Contains("value=\"http://p.example/1.jpg\"", form);
        Assert.Contains("value=\"http://l.example/\"", form);

        string saved = site.Post("AddWx.aspx?ID=" + id, form, ("txtTitle", "New title"), ("Button1", "保存"));
        Assert.Contains("修改成功", saved);
        Assert.Equal("2", site.Sql("SELECT count(*) FROM wxMsg"));
        Assert.Equal("New title|body|http://p.example/1.jpg|http://l.example/", site.Sql("SELECT Title, Content, ObjUrl, LinkUrl FROM wxMsg WHERE ID = " + id));
    }
}

[Collection("site")]
public class QrCodeTests(Site site)
{
    string[] Codes()
    {
        site.Sql("DELETE FROM QrCode");
        // The second row is Type 1, a business card in vCard text. The list must show a name label
        // built from its N field and the 名片 type label instead of the raw text.
        site.Sql("INSERT INTO QrCode (Type, Content) VALUES (0, 'plain words'), (1, 'BEGIN:VCARD VERSION:3.0 N:张三; TEL:123 END:VCARD'), (0, 'more words')");
        return site.Sql("SELECT ID FROM QrCode ORDER BY ID").Split('\n');
    }

    [Fact]
    public void ListsTextAndBusinessCards()
    {
        Codes();
        string page = site.Get("QrCodeManage.aspx");
        Assert.Contains("<td>张三的名片</td>", page);
        Assert.Contains("<td>名片</td>", page);
        Assert.Contains("<td>plain words</td>", page);
        string paged = site.Get("QrCodeManage.aspx?txtPage=1");
        Assert.Contains("<span id=\"PageSize\">3</span>", paged);
        Assert.Contains("<td>more words</td>", paged);
        Assert.DoesNotContain("plain words", paged);
        // The test starts from page 3 so that resizing must visibly reset to page 1.
        string later = site.Get("QrCodeManage.aspx?Currentpage=3&txtPage=1");
        string resized = site.Post("QrCodeManage.aspx?Currentpage=3&txtPage=1", later, ("__EVENTTARGET", "txtPage"), ("txtPage", "2"));
        Assert.Contains("<span id=\"Nowpage\">1</span>", resized);
        Assert.Contains("<td>more words</td>", resized);
    }

    [Fact]
    public void DeletesOneOrTheCheckedCodes()
    {
        string[] ids = Codes();
        string page = site.Get("QrCodeManage.aspx");
        // With nothing checked, all three rows must remain.
        Assert.Contains("未选中任何内容", site.Post("QrCodeManage.aspx", page, ("Button1", "批量删除")));
        Assert.Equal("3", site.Sql("SELECT count(*) FROM QrCode"));

        // Per the assertion, the first row's delete link removes the last-inserted code.
        Assert.Contains("删除成功", site.Post("QrCodeManage.aspx", page, ("__EVENTTARGET", "Repeater1$ctl00$lbtnDel")));
        Assert.Equal(ids[0] + "," + ids[1], site.Sql("SELECT group_concat(ID) FROM QrCode"));

        // The original page HTML is reused. Its view state still serves for posting the two
        // remaining IDs.
        Assert.Contains("批量删除成功", site.Post("QrCodeManage.aspx", page, ("Btchk", ids[0]), ("Btchk", ids[1]), ("Button1", "批量删除")));
        Assert.Equal("0", site.Sql("SELECT count(*) FROM QrCode"));
    }
}

[Collection("site")]
public class WxApiTests(Site site)
{
    [Fact]
    public void SavesTheTokenAndShowsTheSnippet()
    {
        // Button3 saves the token and box text. The returned snippet embeds the token, with its
        // quotes HTML-encoded as &#39;.
        string saved = site.Post("wxApi.aspx", site.Get("wxApi.aspx"), ("txtToKen", "tok123"), ("TxtBox", "words"), ("Button3", "生成接口"));
        Assert.Contains("默认信息配置保存成功", saved);
        Assert.Contains("var token = &#39;tok123&#39;", saved);
        string again = site.Get("wxApi.aspx");
        Assert.Contains("value=\"tok123\"", again);
        Assert.Contains("value=\"words\"", again);

        // An empty token must reject the whole save. No message appears, no trcode snippet
        // appears, and the stored box text keeps its old value.
        string empty = site.Post("wxApi.aspx", saved, ("txtToKen", ""), ("TxtBox", "changed"), ("Button3", "生成接口"));
        Assert.DoesNotContain("保存成功", empty);
        Assert.DoesNotContain("id=\"trcode\"", empty);
        Assert.Contains("value=\"words\"", site.Get("wxApi.aspx"));
    }

    [Fact]
    public void RefusesAnAdminWithoutADManage()
    {
        // The editor account signs in but lacks the permission the page checks. The page shows the
        // refusal instead of the form.
        string page = site.Get("wxApi.aspx", site.Client("editor", "editor888"));
        Assert.Contains("没有权限进行此项操作", page);
        Assert.DoesNotContain("txtToKen", page);

        string form = site.Get("wxApi.aspx");
        string posted = site.Post(site.Client("editor", "editor888"), "wxApi.aspx", form, ("txtToKen", "other"), ("TxtBox", "other"), ("Button3", "生成接口"));
        Assert.Contains("没有权限进行此项操作", posted);
        Assert.DoesNotContain("value=\"other\"", site.Get("wxApi.aspx"));
    }
}
