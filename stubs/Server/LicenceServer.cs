// Stand-in for the licence (voucher) server: /vouchers/api/verificaVoucher. It refuses every
// voucher with error 003 ("voucher incorrect"), whatever vLogin, vSenha and vVoucher say.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GamesServer
{
    public static class LicenceServer
    {
        public const string Refusal = "{\"erro\":\"003\"}";

        public static void Map(WebApplication app)
        {
            app.MapPost("/vouchers/api/verificaVoucher", () => Results.Text(Refusal, "application/json"));
        }
    }
}
