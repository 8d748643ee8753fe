/*
 * STAND-IN for the larger program's admin sign-in, which is not rebuilt here. The admins, their
 * passwords and permissions are the Web.config appSettings named "Admin:<name>", valued
 * "<password>;<permission>,<permission>". A request signs in with HTTP Basic authentication; one
 * without a listed admin's name and password is answered 401 with a Basic challenge.
 */
using System;
using System.Configuration;
using System.Text;
using System.Web;

namespace EvreTix.BLL
{
    public class B_Admin
    {
        /// <summary>
        /// The signed-in admin's setting value ("password;permissions"), or null when no listed
        /// admin's name and password came with the request.
        /// </summary>
        static string SignedIn()
        {
            string header = HttpContext.Current.Request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
                return null;
            string pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return null;
            }
            int colon = pair.IndexOf(':');
            if (colon < 0)
                return null;
            string setting = ConfigurationManager.AppSettings["Admin:" + pair.Substring(0, colon)];
            if (setting == null || setting.Split(';')[0] != pair.Substring(colon + 1))
                return null;
            return setting;
        }

        /// <summary>
        /// Stops the page with 401 and a Basic challenge when no admin is signed in.
        /// </summary>
        public void CheckIsLogin()
        {
            if (SignedIn() != null)
                return;
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.StatusCode = 401;
            response.AddHeader("WWW-Authenticate", "Basic realm=\"manage\", charset=\"UTF-8\"");
            response.Write("请先登录管理后台");
            response.End();
        }

        public void CheckMulitLogin()
        {
            CheckIsLogin();
        }

        public bool ChkPermissions(string code)
        {
            string setting = SignedIn();
            if (setting == null || setting.IndexOf(';') < 0)
                return false;
            return Array.IndexOf(setting.Substring(setting.IndexOf(';') + 1).Split(','), code) >= 0;
        }
    }
}
