// Stand-in for the game's sign-in service: /games/register.php and /games/login.php.
// Accounts are kept in memory only, keyed by Email.
using System.Collections.Concurrent;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;

namespace GamesServer
{
    public class Account
    {
        public string Nome, DataNascimento, Genero, Telefone, Escola, Email, Senha, Voucher, Foto;
    }

    public class Accounts
    {
        public readonly ConcurrentDictionary<string, Account> ByEmail = new ConcurrentDictionary<string, Account>();
    }

    public static class SignInService
    {
        public const string RegisterValid = "Register valid!";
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
            // The game posts Senha already passed through Security.Encrypt, both here and at login,
            // so it is kept as posted and compared as posted.
            app.MapPost("/games/register.php", async (HttpRequest request) =>
            {
                var form = await ReadForm(request);
                string voucher = form["Voucher"].ToString();
                if (string.IsNullOrEmpty(voucher))
                    return RegisterNoVoucher;

                var account = new Account
                {
                    Nome = form["Nome"].ToString(),
                    DataNascimento = form["DataNascimento"].ToString(),
                    Genero = form["Genero"].ToString(),
                    Telefone = form["Telefone"].ToString(),
                    Escola = form["Escola"].ToString(),
                    Email = form["Email"].ToString(),
                    Senha = form["Senha"].ToString(),
                    Voucher = voucher,
                    Foto = form["Foto"].ToString(),
                };
                accounts.ByEmail[account.Email] = account;
                return RegisterValid;
            });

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
