using System.Collections.Generic;
using System.Net.Http;
using GamesPlayer;
using Xunit;

namespace GamesTests
{
    public class ServerTests : PlayerTest
    {
        static readonly HttpClient client = new HttpClient();

        internal static string Post(string path, params (string, string)[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            foreach (var (k, v) in fields)
                form.Add(new KeyValuePair<string, string>(k, v));
            return client.PostAsync(ServerAddress + path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Registers an account as DatabaseRegister posts it (Senha through Security.Encrypt).</summary>
        internal static string Register(string email, string senha, string voucher)
        {
            return Post("/games/register.php", ("Nome", "Ana Maria Souza"), ("DataNascimento", "01/02/2012"), ("Genero", "Feminino"),
                ("Telefone", "11 99999-0000"), ("Escola", "Escola Azul"), ("Email", email), ("Senha", Security.Encrypt(senha)),
                ("Voucher", voucher), ("Foto", "2"));
        }

        [Fact]
        public void EiApiValidation_PrintsTheServersAnswer()
        {
            Player.Start("EiApiValidation");
            Run("wait 0.1");
            Assert.True(Logged("retorno sem erro"));
            Assert.True(Logged("{\"erro\":\"003\"}"));
        }
    }
}
