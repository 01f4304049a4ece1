// Stand-in for the game's sign-in service: /games/register.php and /games/login.php.
// An account needs a voucher that the licence server accepts, and the licence server stand-in accepts
// none: register.php keeps no posted account. Accounts are kept in memory only, keyed by Email, and are
// put in only by a test's own in-process call.
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace GamesServer
{
    public class Account
    {
        public string Nome, Genero, Email, Senha, Voucher, Foto;
    }

    public class Accounts
    {
        public readonly ConcurrentDictionary<string, Account> ByEmail = new ConcurrentDictionary<string, Account>();
    }

    public static class SignInService
    {
        public const string RegisterNoVoucher = "Register invalid: Voucher missing.";

        /// <summary>The posted form, read as a plain url-encoded body: an encrypted Senha may hold a NUL
        /// character, which ReadFormAsync refuses.</summary>
        static async System.Threading.Tasks.Task<FormCollection> ReadForm(HttpRequest request)
        {
            string body = await new System.IO.StreamReader(request.Body).ReadToEndAsync();
            return new FormCollection(QueryHelpers.ParseQuery(body));
        }

        public static void Map(WebApplication app, Accounts accounts)
        {
            app.MapPost("/games/register.php", async (HttpRequest request) =>
            {
                var form = await ReadForm(request);
                string voucher = form["Voucher"].ToString();
                if (string.IsNullOrEmpty(voucher))
                    return RegisterNoVoucher;
                return "Register invalid: Voucher " + voucher + " refused.";
            });

            // The game posts Senha already passed through Security.Encrypt, so it is compared as posted.
            app.MapPost("/games/login.php", async (HttpRequest request) =>
            {
                var form = await ReadForm(request);
                Account account;
                if (!accounts.ByEmail.TryGetValue(form["Email"].ToString(), out account))
                    return "Email invalid.";
                if (account.Senha != form["Senha"].ToString())
                    return "Password invalid.";
                return "Login valid!/" + account.Nome + "/" + account.Genero + "/" + account.Foto + "/" + account.Voucher;
            });
        }
    }
}
