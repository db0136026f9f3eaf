// Stand-in for the vendor's password-reset web page that the reset e-mail links to: GET shows a form for
// the new password, POST sets it (the link works once, for an hour).
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace BraroVan.Server.Routes
{
    public static class PasswordResetPage
    {
        public static Task Show(HttpContext http, Store store)
        {
            string code = http.Request.Query["code"];
            lock (store.Gate)
            {
                if (Find(store, code) == null)
                {
                    return Page(http, StatusCodes.Status404NotFound, "This link is not valid or has expired.");
                }
            }
            return Page(http, StatusCodes.Status200OK,
                "<form method=\"post\"><input type=\"hidden\" name=\"code\" value=\"" + WebUtility.HtmlEncode(code) + "\">"
                + "<label>New password <input type=\"password\" name=\"password\"></label> <button>Save</button></form>");
        }

        /// <summary>
        /// Sets the password (6 to 20 characters, letters and digits, no spaces: the app's own rule).
        /// </summary>
        public static async Task Submit(HttpContext http, Store store)
        {
            IFormCollection form = http.Request.HasFormContentType ? await http.Request.ReadFormAsync() : FormCollection.Empty;
            string code = form["code"];
            string password = form["password"];
            lock (store.Gate)
            {
                PassResetRecord reset = Find(store, code);
                if (reset == null)
                {
                    http.Response.StatusCode = StatusCodes.Status404NotFound;
                }
                else if (string.IsNullOrEmpty(password) || password.Length < 6 || password.Length > 20 || password.Contains(" ")
                    || !password.Any(char.IsLetter) || !password.Any(char.IsDigit))
                {
                    http.Response.StatusCode = StatusCodes.Status400BadRequest;
                }
                else
                {
                    reset.Used = true;
                    store.Find(reset.UserId).Profile.Password = password;
                    Log.Line("[member] " + reset.UserId + " password changed through the reset link");
                }
            }
            int status = http.Response.StatusCode;
            await Page(http, status, status == StatusCodes.Status404NotFound ? "This link is not valid or has expired."
                : status == StatusCodes.Status400BadRequest ? "The password needs 6 to 20 characters with letters and digits and no spaces."
                : "Your password has been changed. Sign in with it in the app.");
        }

        private static PassResetRecord Find(Store store, string code)
        {
            DateTime from = DateTime.UtcNow - Store.PassResetLifetime;
            return string.IsNullOrEmpty(code) ? null
                : store.PassResets.FirstOrDefault(r => r.LinkCode == code && !r.Used && r.CreatedOn > from);
        }

        private static Task Page(HttpContext http, int status, string body)
        {
            http.Response.StatusCode = status;
            http.Response.ContentType = "text/html; charset=utf-8";
            return http.Response.WriteAsync("<!DOCTYPE html><html><head><title>Password reset</title></head><body><h1>Password reset</h1><p>"
                + body + "</p></body></html>");
        }
    }
}
