using System;
using System.Configuration;
using System.Web;

namespace EvreTix.Common
{
    public static class function
    {
        /// <summary>
        /// An alert with the message, then the browser goes to url.
        /// </summary>
        public static void JsAlert(string msg, string url)
        {
            HttpContext.Current.Response.Write("<script>alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');location.href='" + HttpUtility.JavaScriptStringEncode(url) + "';</script>");
        }

        /// <summary>
        /// Shows the message and ends the response, so nothing of the page runs or renders after it.
        /// </summary>
        public static void WriteErrMsg(string msg)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.Write("<html><head><meta charset='utf-8'/><title>错误</title></head><body><div class='errmsg'>" + msg + "</div><a href='javascript:history.back()'>返回</a></body></html>");
            response.End();
        }

        /// <summary>
        /// Shows the message with a link to url; the page renders on after it.
        /// </summary>
        public static void WriteSuccessMsg(string msg, string url)
        {
            HttpContext.Current.Response.Write("<div class='successmsg'><ul>" + msg + "</ul><a href='" + HttpUtility.HtmlAttributeEncode(url) + "'>返回</a></div>");
        }

        /// <summary>
        /// Refuses a client whose address is not among those of the ManageIPs setting (comma-separated);
        /// every client is allowed while the setting is empty.
        /// </summary>
        public static void AccessRulo()
        {
            string allowed = ConfigurationManager.AppSettings["ManageIPs"];
            if (string.IsNullOrEmpty(allowed))
                return;
            string ip = HttpContext.Current.Request.UserHostAddress;
            foreach (string one in allowed.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (one.Trim() == ip)
                    return;
            }
            WriteErrMsg("您的地址(" + HttpUtility.HtmlEncode(ip) + ")不能访问管理页面");
        }
    }
}
