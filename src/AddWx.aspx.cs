/*
 * Lets a logged-in admin create or edit one M_wxMsg message record through B_wxMsg. On first load
 * with an ID in the query string, Page_Load reads that record, fills the form and shows or hides
 * table rows according to its message type. Changing either dropdown posts back, and
 * ShowSiteOption or ShowOption re-toggles the rows for the new choice. On submit, Button1_Click
 * copies the form into the record loaded for the same ID. It then updates the matching row, or
 * inserts a new one stamped with the current time.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvreTix.Common;
using EvreTix.Components;
using EvreTix.BLL;
using EvreTix.Model;
using EvreTix.SQLDAL;

public partial class manage_WeiXin_AddWx : CustomerPageAction
{
    DataTable dt = new DataTable();
    /// <summary>
    /// Overwritten by SelReturnModel in both Page_Load and Button1_Click before any property is
    /// read or set.
    /// </summary>
    M_wxMsg model = new M_wxMsg();
    B_wxMsg bll = new B_wxMsg();
    B_Admin badmin = new B_Admin();
    protected void Page_Load(object sender, EventArgs e)
    {
        // The heading text is set on every request, postbacks included, and depends only on
        // whether the query string carries an ID.
        if (!string.IsNullOrEmpty(Request["ID"]))
        {
            TxtNames.Text = "修改";
        }
        else
        {
            TxtNames.Text = "添加";
        }

        // The login check runs before any record is read or written.
        badmin.CheckIsLogin();

        // The form is filled only on first load, so a postback does not overwrite what the user
        // has typed.
        if (!IsPostBack)
        {
            if (!string.IsNullOrEmpty(Request["ID"]))
            {
                // Convert.ToInt32 throws on a non-numeric ID. A null result skips the block and
                // leaves the form empty.
                model = bll.SelReturnModel(Convert.ToInt32(Request["ID"]));
                if (model != null)
                {
                    drGetType.SelectedValue = model.GetType;
                    drMsgType.SelectedValue = model.MsgType;
                    TxtKeys.Text = model.Keys;
                    TxtContent.Text = model.Content;
                    txtTitle.Text = model.Title;

                    //音乐
                    if (model.MsgType == "music")
                    {
                        // Music and video share the media rows: ObjUrl goes to txtMusicUrl and
                        // LinkUrl to HQMusicUrl, and only the label text differs.
                        TabMus.Visible = true;
                        TabPic.Visible = false;
                        TabTit.Visible = false;
                        TabCont.Visible = false;
                        TabUrl.Visible = false;

                        txtMusicUrl.Text = model.ObjUrl;
                        HQMusicUrl.Text = model.LinkUrl;
                        MusicName.InnerText = "语音：";
                       
                    }
                    else if (model.MsgType == "video")
                    {
                        TabMus.Visible = true;
                        TabPic.Visible = false;
                        TabTit.Visible = false;
                        TabCont.Visible = false;

                        txtMusicUrl.Text = model.ObjUrl;
                        HQMusicUrl.Text = model.LinkUrl;
                        MusicName.InnerText = "视频：";

                    }
                    else if (model.MsgType == "news")
                    {
                        // The news and Mnews branches are identical: ObjUrl fills the picture URL
                        // and LinkUrl fills the link URL.
                        TabMus.Visible = false;
                        TabPic.Visible = true;
                        TabTit.Visible = true;
                        TabUrl.Visible = true;

                        TxtPicUrl.Text = model.ObjUrl;
                        TxtUrl.Text = model.LinkUrl;
                    }
                    else if (model.MsgType == "Mnews")
                    {
                        TabMus.Visible = false;
                        TabPic.Visible = true;
                        TabTit.Visible = true;
                        TabUrl.Visible = true;

                        TxtPicUrl.Text = model.ObjUrl;
                        TxtUrl.Text = model.LinkUrl;
                    }
                    else if (model.MsgType == "image")
                    {
                        TabMus.Visible = false;
                        TabPic.Visible = true;
                        TabTit.Visible = true;
                        TabCont.Visible = false;

                        TxtPicUrl.Text = model.ObjUrl;
                        TxtUrl.Text = model.LinkUrl;
                    }
                    else
                    {
                        // Any other message type clears the title that was filled a few lines
                        // above.
                        txtTitle.Text = "";
                    }
                   
                }
            }
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Starts from the stored record, so fields the form does not edit keep their saved values.
        model = bll.SelReturnModel(Convert.ToInt32(Request["ID"]));
        model.GetType = drGetType.SelectedValue;
        model.MsgType = drMsgType.SelectedValue;
        model.Keys = TxtKeys.Text;
        model.Content = TxtContent.Text;
        model.Type = DataConverter.CLng(TxtType.Value);
        //音乐
        if (drMsgType.SelectedValue == "music")
        {
            model.Title = txtTitle.Text;
            model.ObjUrl = txtMusicUrl.Text;
            model.LinkUrl = HQMusicUrl.Text;
        }

        //视频
        if (drMsgType.SelectedValue == "video")
        {
            model.Title = txtTitle.Text;
            model.ObjUrl = txtMusicUrl.Text;
            model.LinkUrl = HQMusicUrl.Text;
        }
        //单图文
        if (drMsgType.SelectedValue == "news")
        {
            model.Title = txtTitle.Text;
            model.ObjUrl = TxtPicUrl.Text;
            model.LinkUrl = TxtUrl.Text;
        }

        // Whether to update or insert is decided by a second lookup on the ID field: a matching
        // row is updated using that row's ID, and no match leads to an insert.
        dt = bll.SelByField("ID", Request["ID"]);
        if (dt != null && dt.Rows.Count > 0)
        {
            model.ID = DataConverter.CLng(dt.Rows[0]["ID"]);
            bll.UpdateByID(model);
            function.JsAlert("修改成功！", "Default.aspx");
        }
        else
        {

            // CreateTime is set only on insert. An update keeps whatever value the loaded record
            // had.
            model.CreateTime = DateTime.Now;
            // The success alert and redirect run only when insert returns 1. Any other result
            // gives no feedback.
            if (bll.insert(model) == 1)
            {
                Response.Write("<script>alert('添加成功！！！');location.href='Default.aspx';</script>");

            }
        }
    }


    protected void MsgType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowSiteOption();
    }

    /// <summary>
    /// Unlike the load path, this also hides TabMusUrl for the music, image and video types. The
    /// fallback branch shows only the content row.
    /// </summary>
    private void ShowSiteOption()
    {
        if (drMsgType.SelectedValue == "news")//图文
        {
            TabTit.Visible = true;

            TabMus.Visible = false;
            TabPic.Visible = true;
            TabCont.Visible = true;
            TabUrl.Visible = true;
        }
        else if (drMsgType.SelectedValue == "music")//音乐
        {
            TabTit.Visible = false;

            TabMus.Visible = true;
            TabPic.Visible = false;
            TabCont.Visible = false;
            TabMusUrl.Visible = false;
            MusicName.InnerText = "语音：";

        }
        else if (drMsgType.SelectedValue == "image")//图片
        {
            TabTit.Visible = false;

            TabMus.Visible = false;
            TabPic.Visible = true;
            TabCont.Visible = false;
            TabMusUrl.Visible = false;

        }
        else if (drMsgType.SelectedValue == "video")//视频
        {
            TabTit.Visible = false;

            TabMus.Visible = true;
            TabPic.Visible = false;
            TabCont.Visible = false;
            TabMusUrl.Visible = false;
            MusicName.InnerText = "视频：";

        }
        else
        {
            TabTit.Visible = false;
            TabCont.Visible = true;
            TabMus.Visible = false;
            TabPic.Visible = false;
            TabMusUrl.Visible = false;
            TabUrl.Visible = false;
        }
    }

    protected void getType_SelectedIndexChanged(object sender, EventArgs e)
    {
        ShowOption();
    }
    /// <summary>
    /// Hides the keyword row for image, location and link. Shows it for text and for any other
    /// value.
    /// </summary>
    private void ShowOption()
    {
        string type = drGetType.SelectedValue;


        switch (type)
        {
            case "text":
                Tablekey.Visible = true;
                break;

            case "image":
                Tablekey.Visible = false;
                break;

            case "location":
                Tablekey.Visible = false;
                break;
            case "link":
                Tablekey.Visible = false;
                break;
            default:
                Tablekey.Visible = true;
                break;
        }


    }

    
}
