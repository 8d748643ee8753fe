/*
 * Lists B_QrCode records newest first in a repeater with hand-built paging, and deletes them one
 * at a time or in batches. Bind works out the page number and page size from view state, the
 * posted form and the query string. It then binds one page, writes first, previous, next and last
 * links and rebuilds the page dropdown. Changing the page size or picking a page reloads the whole
 * table and calls Bind again. getType and getTit turn a record's type and content into display
 * text.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.Common;
using System.Text.RegularExpressions;
using EvreTix.Components;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.SQLDAL;

public partial class manage_WeiXin_QrCodeManage : CustomerPageAction
{
    DataTable dt = new DataTable();
    B_QrCode bll = new B_QrCode();
    protected void Page_Load(object sender, EventArgs e)
    {
        function.AccessRulo();

        B_Admin badmin = new B_Admin();
        badmin.CheckIsLogin();
       
        if (!IsPostBack)
        {

            // When there are no rows, Bind is skipped and the repeater stays unbound.
            dt = bll.Sel("", "ID desc");

            if (dt != null && dt.Rows.Count > 0)
            {

                Bind(dt);
            }

        }
    }

    protected void Bind(DataTable dt)
    {
        
        // The page number comes from the first source that has one: ViewState (removed once read),
        // then the posted DropDownList1, then CurrentPage in the query string. A missing value
        // converts to 0, and zero or less becomes page 1.
        int page;
        if (ViewState["page"] != null)
        {
            page = Convert.ToInt32(ViewState["page"]);
            ViewState.Remove("page");
        }
        else if (Request.Form["DropDownList1"] != null)
        {
            page = Convert.ToInt32(Request.Form["DropDownList1"]);
        }
        else
        {
            page = Convert.ToInt32(Request.QueryString["CurrentPage"]);
        }

        if (page <= 0)
        {
            page = 1;
        }
        PagedDataSource objPds = new PagedDataSource();
        objPds.DataSource = dt.DefaultView;
        objPds.AllowPaging = true;

        // The posted txtPage is applied second, so it wins over the query string. If neither is
        // given, PagedDataSource keeps its default size.
        if (Request.QueryString["txtPage"] != null && Request.QueryString["txtPage"] != "")
        {
            objPds.PageSize = Convert.ToInt32(Request.QueryString["txtPage"]);
        }
        if (Request.Form["txtPage"] != null && Request.Form["txtPage"] != "")
        {
            objPds.PageSize = Convert.ToInt32(Request.Form["txtPage"]);
        }
        objPds.CurrentPageIndex = page - 1;
        // When one page holds every row, the first page is forced. For example, size 10 with 8
        // rows and page 3 requested shows page 1.
        if (dt != null && objPds.PageSize >= dt.Rows.Count)
        {
            objPds.CurrentPageIndex = 0;
            page = 1;
        }

        this.Repeater1.DataSource = objPds;
        Repeater1.DataBind();

        Allnum.Text = dt.Rows.Count.ToString();

        int pagecount;

        pagecount = objPds.PageCount;
        int prevPage;
        prevPage = page - 1;
        int nextPage;
        nextPage = page + 1;

        // Downpage carries the next link and Nextpage the previous link. For example, with 5
        // pages, page 5 disables next (nextPage stays 5) and page 1 disables previous (prevPage
        // 0).
        if (pagecount <= page)
        {
            nextPage = pagecount;
            Downpage.Enabled = false;
        }
        else
        {
            Downpage.Enabled = true;
        }

        if (prevPage <= 0)
        {
            prevPage = 0;
            Nextpage.Enabled = false;
        }
        else
        {
            Nextpage.Enabled = true;
        }

        // The first-page link passes Currentpage=0, which the normalisation above turns into page
        // 1. Every link carries the page size and the encoded type parameter.
        Toppage.Text = "<a href=?Currentpage=0&txtPage=" + objPds.PageSize + "&type="+HttpUtility.UrlEncode(Request["type"])+">首页</a>";
        if (Nextpage.Enabled)
        {
            Nextpage.Text = "<a href=?Currentpage=" + prevPage.ToString() + "&txtPage=" + objPds.PageSize + "&type=" + HttpUtility.UrlEncode(Request["type"]) + ">上一页</a>";
        }
        else
        {
            Nextpage.Text = "上一页";
        }
        if (Downpage.Enabled)
        {
            Downpage.Text = "<a href=?Currentpage=" + nextPage.ToString() + "&txtPage=" + objPds.PageSize + "&type=" + HttpUtility.UrlEncode(Request["type"]) + ">下一页</a>";
        }
        else
        {
            Downpage.Text = "下一页";
        }

        Endpage.Text = "<a href=?Currentpage=" + pagecount.ToString() + "&txtPage=" + objPds.PageSize + "&type=" + HttpUtility.UrlEncode(Request["type"]) + ">尾页</a>";

        Nowpage.Text = page.ToString();
        PageSize.Text = pagecount.ToString();
        txtPage.Text = objPds.PageSize.ToString();


        // Rebuilds the options 1 to pagecount and selects the current page, so posting another
        // choice moves to that page through DropDownList1_SelectedIndexChanged.
        DropDownList1.Items.Clear();
        for (int i = 1; i <= pagecount; i++)
        {
            DropDownList1.Items.Add(i.ToString());
        }


        for (int i = 0; i < DropDownList1.Items.Count; i++)
        {
            if (DropDownList1.Items[i].Value == Nowpage.Text)
            {
                DropDownList1.SelectedValue = Nowpage.Text;
            }
        }
    }
    protected void txtPage_TextChanged(object sender, EventArgs e)
    {
        // Restarts at page 1 after a size change. The value reaches Bind through ViewState and is
        // removed there.
        ViewState["page"] = "1";
        dt = bll.Sel("", "ID desc");
        Bind(dt);
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        dt = bll.Sel("", "ID desc");
        Bind(dt);
    }
    //批量删除
    protected void Button1_Click(object sender, EventArgs e)
    {
        // When more than one box is checked, the posted form joins their values with commas.
        string IDs = Request.Form["Btchk"];//复选框选中的值
        if (IDs == null)
        {
            Response.Write("<script>alert('未选中任何内容')</script>");
            return;
        }
        if (IDs.IndexOf(",") == -1)//是否包含指定字符
        {
            int id = DataConverter.CLng(IDs);//ID
            bll.Del(id);
        }
        else if (IDs.IndexOf(",") > -1)
        {
            // RemoveEmptyEntries drops blanks between commas. Each remaining piece is converted
            // with DataConverter.CLng and deleted in turn.
            string[] IDList = IDs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);//按指定字符分隔
            foreach (string str in IDList)
            {
                int id = DataConverter.CLng(str);//ID
                bll.Del(id);
            }
        }
        Response.Write("<script>alert('批量删除成功！');location.href='QrCodeManage.aspx';</script>");
    }

    //删除
    protected void Repeater1_ItemCommand(object sender, RepeaterCommandEventArgs e)
    {
        // The argument is converted before the command name is checked. Only the Del command
        // deletes and redirects.
        int id = DataConverter.CLng(e.CommandArgument);
        if (e.CommandName == "Del")//执行删除
        {
            bll.Del(id);
            
            function.JsAlert("删除成功！","QrCodeManage.aspx");
        }
        
    }

    /// <summary>
    /// Type 1 maps to the business-card label. 0 and any other value map to the text label.
    /// </summary>
    protected string getType(int type)
    {
        switch (type)
        {
            case 0:
                return "文字";
            case 1:
                return "名片";
            default:
                return "文字";

        }
    }

    protected string getTit(int type,string con)
    {
        if (type == 1)
        {
            try
            {
                // Takes the first "N:" field of 1 to 5 characters that ends in ";", strips both
                // markers and appends the card suffix. For example, "N:Li;" gives "Li" plus the
                // suffix, and no match leaves only the suffix. The catch returns the raw content,
                // for example when con is null.
                Match sm = Regex.Match(con, @"(N:).{1,5};");
                return sm.ToString().Replace("N:","").Replace(";","") + "的名片";
            }
            catch
            {
                return con;
            }
        }
        else
        {
            return con;
        }
       
    }
}
