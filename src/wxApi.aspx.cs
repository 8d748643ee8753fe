/*
 * On every request, checks login and the ADManage permission; on first load, fills the form with
 * the stored token and text-box setting. On submit, copies both values into the configuration
 * object and builds a script snippet with the token embedded, shows the snippet, and saves the
 * configuration.
 * The snippet reads echostr, timestamp and signature from the request, posts them with the token
 * by JSONP, and writes echostr back when the reply is 0.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EvreTix.Common;
using EvreTix.BLL;
using EvreTix.Components;
public class manage_User_wxApi : CustomerPageAction
{
    protected TextBox txtToKen;
    protected TextBox TxtBox;
    protected RequiredFieldValidator RequiredFieldValidator1;
    protected Button Button3;
    protected RequiredFieldValidator Reqtoken;
    protected TextBox TxtZoneCode;
    protected HtmlTableRow trcode;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        function.AccessRulo();
        B_Admin badmin = new B_Admin();
        badmin.CheckMulitLogin();
        if (badmin.ChkPermissions("ADManage") == false)
        {
            function.WriteErrMsg("没有权限进行此项操作");
        }
        // Runs only on the first request, so values typed before a postback are not reset from the
        // saved configuration.
        if (!Page.IsPostBack)
        {
            this.txtToKen.Text = SiteConfig.SiteOption.WxToken;
            this.TxtBox.Text = SiteConfig.SiteOption.WxTxtBox;
        }
    }


    protected void CreateAPI_Click(object sender, EventArgs e)
    {
        SiteConfigInfo configInfo = SiteConfig.ConfigInfo();
        string token = this.txtToKen.Text;
        string TxtBoxs = this.TxtBox.Text;

        // Both fields must be non-empty; otherwise nothing is saved and the row holding the
        // snippet is hidden.
        if (token != "" && TxtBoxs != "")
        {
            configInfo.SiteOption.WxToken = token;
            configInfo.SiteOption.WxTxtBox = TxtBoxs;
            // The server tags inside the snippet are literal text here, so they take effect only
            // in a page that ASP.NET compiles.
            string jscode = "<script type='text/javascript' src='http://code.example/jquery/jquery.min-1.9.0.js'></script> \n<script type='text/javascript'> \n   var echostr = '<%=Request[\"echostr\"]%>'; \n var timestamp = '<%=Request[\"timestamp\"]%>'; \n   var signature = '<%=Request[\"signature\"]%>'; \n   var token = '" + token + "';//您在微信公众开放平台设置的token号 \n  $.ajax({ \n      url: 'http://wx.example/Api.aspx', \n     type: 'POST', \n     dataType: 'jsonp', \n    jsonpCallback: 'person', \n     data: 'timestamp='+ timestamp +'&signature=' + signature + '&echostr=' + echostr + '&token=' + token, \n    success: function (msg) { \n         switch (msg) { \n            case 0: document.write(echostr); break; \n          case 1: document.write('信息错误！'); break; \n        } \n    } \n }); \n </script>";
            this.TxtZoneCode.Text = jscode;
            try
            {
                // If Update throws, no success message is written and the failure is shown instead.
                SiteConfig siteCfgBll = new SiteConfig();
                siteCfgBll.Update(configInfo);
                function.WriteSuccessMsg("<li>默认信息配置保存成功！</li>", "/manage/WeiXin/wxApi.aspx");
            }
            catch
            {
                function.WriteErrMsg("<li>默认信息配置保存失败！</li>");
            }
        }
        else
        {
            this.trcode.Visible = false;
        }
    }
}
