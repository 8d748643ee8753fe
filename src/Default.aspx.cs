/*
 * Lists auto-reply records in a Repeater with hand-built paging. On first load, Page_Load picks a
 * filter from the query string (Types, GType or MType, or else all rows) and hands the table to
 * Bind. Bind reads the page number and page size from the form or query string, binds one page,
 * and writes the navigation links, page count and page dropdown. Postbacks from the page-size box
 * or the dropdown reload every row by ID descending and rebind. Deletes, single or bulk, end with
 * a script that reloads Default.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.Model;
using EvreTix.BLL;
using EvreTix.Common;
using EvreTix.SQLDAL;

public class manage_WeiXin_Default : CustomerPageAction
{
    protected Repeater Repeater1;
    protected CheckBox cbAll;
    protected Button Button1;
    protected Label Allnum;
    protected Label Toppage;
    protected Label Nextpage;
    protected Label Downpage;
    protected Label Endpage;
    protected Label Nowpage;
    protected Label PageSize;
    protected TextBox txtPage;
    protected DropDownList DropDownList1;
    protected HtmlForm form1;

    /// <summary>
    /// Each handler replaces this table with a fresh result from bll before it reaches Bind.
    /// </summary>
    DataTable dt = new DataTable();
    M_wxMsg model = new M_wxMsg();
    B_wxMsg bll = new B_wxMsg();
    B_Admin badmin = new B_Admin();
    protected void Page_Load(object sender, EventArgs e)
    {
        badmin.CheckIsLogin();
        if (!IsPostBack)
        {
            //搜索按类型显示
            if (!string.IsNullOrEmpty(Request["types"]))
            {
                dt = bll.SelByField("Type", Request["Types"]);
                // An empty or null result skips Bind, so the Repeater and pager labels keep their
                // markup values.
                if (dt != null && dt.Rows.Count > 0)
                    Bind(dt);
            }
            if (!string.IsNullOrEmpty(Request["GType"]))
            {
                dt = bll.SelByField("GetType", Request["GType"]);
                if (dt != null && dt.Rows.Count > 0)
                    Bind(dt);
            }
            if (!string.IsNullOrEmpty(Request["MType"]))
            {
                dt = bll.SelByField("MsgType", Request["MType"]);
                if (dt != null && dt.Rows.Count > 0)
                    Bind(dt);
            }
            else if (string.IsNullOrEmpty(Request["MType"]) && string.IsNullOrEmpty(Request["GType"]) && string.IsNullOrEmpty(Request["types"]))
            {
                dt = bll.Sel();
                if (dt != null && dt.Rows.Count > 0)
                    Bind(dt);
            }
        }
    }

    protected void Bind(DataTable dt)
    {
        int iCurrentpage, i;
        // After a page-size change, the page number is the one stored then; on a dropdown postback,
        // it comes from the form; otherwise it comes from a pager link's Currentpage, and
        // Convert.ToInt32 turns a missing value into 0.
        if (ViewState["page"] != null)
        {
            iCurrentpage = Convert.ToInt32(ViewState["page"]);
            ViewState.Remove("page");
        }
        else if (Request.Form["DropDownList1"] != null)
        {
            iCurrentpage = Convert.ToInt32(Request.Form["DropDownList1"]);
        }
        else
        {
            iCurrentpage = Convert.ToInt32(Request.QueryString["CurrentPage"]);
        }
        // Zero or negative becomes page 1, so the first-page link with Currentpage=0 shows page
        // one.
        if (iCurrentpage <= 0)
        {
            iCurrentpage = 1;
        }
        PagedDataSource DataPage = new PagedDataSource();
        DataPage.DataSource = dt.DefaultView;

        DataPage.AllowPaging = true;
        if (Request.QueryString["txtPage"] != null && Request.QueryString["txtPage"] != "")
        {
            DataPage.PageSize = Convert.ToInt32(Request.QueryString["txtPage"]);
        }
        // The posted size is applied after the query-string size and so wins; with neither,
        // PagedDataSource keeps its default of 10.
        if (Request.Form["txtPage"] != null && Request.Form["txtPage"] != "")
        {
            DataPage.PageSize = Convert.ToInt32(Request.Form["txtPage"]);
        }
        DataPage.CurrentPageIndex = iCurrentpage - 1;
        if (dt != null)
        {
            // If one page holds every row, the index is forced to page 1, so an old link cannot
            // point past the end. For example, 8 rows, size 10 and Currentpage=3 shows page 1.
            if (DataPage.PageSize >= dt.Rows.Count)
            {
                DataPage.CurrentPageIndex = 0;
                iCurrentpage = 1;
            }
        }
        Repeater1.DataSource = DataPage;
        Repeater1.DataBind();
        Allnum.Text = dt.Rows.Count.ToString();
        int pagecount, prevPage, nextPage;
        pagecount = DataPage.PageCount;
        // Nextpage holds the previous-page link and Downpage the next-page link. On page 2 of 5,
        // prevPage=1 and nextPage=3. On the last page, nextPage is clamped to pagecount; on page 1,
        // prevPage is clamped to 0 and that link is disabled.
        prevPage = iCurrentpage - 1;
        nextPage = iCurrentpage + 1;
        if (pagecount <= iCurrentpage)
        {
            nextPage = pagecount;
            Downpage.Enabled = false;
        }
        else
        { Downpage.Enabled = true; }
        if (prevPage <= 0)
        {
            prevPage = 0;
            Nextpage.Enabled = false;
        }
        else
        { Nextpage.Enabled = true; }

        // The request's type value and its filter (Types, GType or MType) travel in the pager links,
        // URL-encoded.
        string typeParam = HttpUtility.UrlEncode(Request["type"]) + "&Types=" + HttpUtility.UrlEncode(Request["Types"]) + "&GType=" + HttpUtility.UrlEncode(Request["GType"]) + "&MType=" + HttpUtility.UrlEncode(Request["MType"]);
        Toppage.Text = "<a href=?Currentpage=0&txtPage=" + DataPage.PageSize + "&type=" + typeParam + ">" + "首页" + "</a>";
        if (Nextpage.Enabled == true)
        {
            Nextpage.Text = "<a href=?Currentpage=" + prevPage.ToString() + "&txtPage=" + DataPage.PageSize + "&type=" + typeParam + ">" + "上一页" + "</a>";
        }
        else
        { Nextpage.Text = "上一页"; }
        if (Downpage.Enabled == true)
        {
            Downpage.Text = "<a href=?Currentpage=" + nextPage.ToString() + "&txtPage=" + DataPage.PageSize + "&type=" + typeParam + ">" + "下一页" + "</a>";
        }
        else
        { Downpage.Text = "下一页"; }
        // pagecount is used directly because Bind treats Currentpage as one-based.
        Endpage.Text = "<a href=?Currentpage=" + pagecount.ToString() + "&txtPage=" + DataPage.PageSize + "&type=" + typeParam + ">" + "尾页" + "</a>";
        Nowpage.Text = iCurrentpage.ToString();
        PageSize.Text = pagecount.ToString();
        txtPage.Text = DataPage.PageSize.ToString();
        DropDownList1.Items.Clear();

        // Rebuilds one item per page, numbered from 1, and selects the item whose text matches
        // Nowpage.
        for (i = 1; i <= pagecount; i++)
        { DropDownList1.Items.Add(i.ToString()); }

        for (int j = 0; j < DropDownList1.Items.Count; j++)
        {
            if (DropDownList1.Items[j].Value == Nowpage.Text)
            {
                DropDownList1.SelectedValue = Nowpage.Text;
            }
        }
    }
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        ViewState["page"] = "1";
        // A page-size change reloads the whole table, unfiltered, ordered by ID descending.
        dt = bll.Sel("", "ID desc");
        Bind(dt);

    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        dt = bll.Sel("", "ID desc");
        Bind(dt);
    }


    protected void lbtn_Click(object sender, RepeaterCommandEventArgs e)
    {
        // CommandName carries the record ID and CommandArgument the action, so only a Del command
        // deletes.
        int ID = DataConverter.CLng(e.CommandName);
        if (e.CommandArgument.ToString() == "Del") //"Del"为触发元素的CommandArgument属性
        {
            bll.Del(ID);
            Response.Write("<script>alert('删除成功！');" + "window.location='Default.aspx';</script>");
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // The browser posts every checked Btchk value, and ASP.NET joins them with commas.
        string IDs = Request.Form["Btchk"];

        // Nothing checked posts no value and deletes nothing. A single value is deleted directly; a
        // list is split on commas, empty entries are dropped, and each ID is deleted in turn.
        if (IDs == null)
        {
            Response.Write("<script>alert('未选中任何内容')</script>");
            return;
        }
        if (IDs.IndexOf(",") == -1)
        {

            int ID = DataConverter.CLng(IDs);
            bll.Del(ID);
        }
        else if (IDs.IndexOf(",") > -1)
        {
            foreach (string str in IDs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
            {
                int ID = DataConverter.CLng(str);
                bll.Del(ID);
            }
        }
        Response.Write("<script>alert('批量删除成功！');location.href='Default.aspx';</script>");
    }

    /// <summary>
    /// Maps a stored code to a link that reloads this page filtered by that code; an unknown code
    /// yields an empty string.
    /// </summary>
    public string GetLabelType(string type)
    {
        if (type == "0")
            return "<a href='Default.aspx?Types=0'>预设响应</a>";
        else if (type == "1")
            return "<a href='Default.aspx?Types=1'>网站响应</a>";
        else if (type == "3")
            return "<a href='Default.aspx?Types=3'>多图文</a>";
        else return "";
    }
    public string GetMsgType(string type)
    {
        if (type == "text")
            return "<a href='Default.aspx?MType=text'>文本</a>";
        else if (type == "music")
            return "<a href='Default.aspx?MType=music'>音乐</a>";
        else if (type == "news")
            return "<a href='Default.aspx?MType=news'>图文</a>";
        else return "";
    }
    public string GetGetType(string type)
    {
        if (type == "text")
            return "<a href='Default.aspx?GType=text'>文本</a>";
        else if (type == "location")
            return "<a href='Default.aspx?GType=location'>地理位置</a>";
        else if (type == "link")
            return "<a href='Default.aspx?GType=link'>链接</a>";
        else if (type == "image")
            return "<a href='Default.aspx?GType=image'>图片</a>";
        else return "";
    }

    /// <summary>
    /// Type 0 and any unknown type open AddWx, 1 opens SiteWx, and 3 opens AddGraphic, which also
    /// receives the type and key.
    /// </summary>
    public string GetUrl(string type, string keys, string ID)
    {
        if (type == "0")
        {
            return "AddWx.aspx?ID=" + ID;
        }
        else if (type == "1")
        {
            return "SiteWx.aspx?ID=" + ID;
        }
        else if (type == "3")
        {
            return "AddGraphic.aspx?Type=" + type + "&key=" + keys + "&ID=" + ID;
        }
        else
        {
            return "AddWx.aspx?ID=" + ID;
        }

    }
}
